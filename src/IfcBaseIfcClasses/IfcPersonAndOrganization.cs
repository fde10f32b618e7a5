/*
 * Links one person, one organization and a list of roles. Each is held as a private handle that
 * LoadValues fills from a DataRow by id, and each getter resolves it through ObjectStore.Get after
 * EnsureLoaded. Setters write through ObjectStore first and then cache the value. IfcPerson holds
 * lists of this type in its EngagedIn attribute.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPersonAndOrganization : Instance, IfcActorSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		private IfcPerson refThePerson;
		
		private IfcOrganization refTheOrganization;
		
		private Aggregate<IfcActorRole> aggRoles;
		
		public IfcPerson ThePerson
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refThePerson == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcPerson>(this.refThePerson);
			}
			set
			{
				// Single references go through SetInstanceAttribute rather than
				// SetAggregateAttribute. Its return value is ignored here because the field caches
				// the instance itself.
				ObjectStore.SetInstanceAttribute(this, "ThePerson", value);
				this.refThePerson = value;
			}
		}
		
		public IfcOrganization TheOrganization
		{
			get
			{
				this.EnsureLoaded();
				if ((this.refTheOrganization == null))
				{
					return null;
				}
				return ObjectStore.Get<IfcOrganization>(this.refTheOrganization);
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "TheOrganization", value);
				this.refTheOrganization = value;
			}
		}
		
		public Aggregate<IfcActorRole> Roles
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggRoles == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcActorRole>>(this.aggRoles);
			}
			set
			{
				ObjectStore.SetAggregateAttribute(this, "Roles", value);
				this.aggRoles = value;
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			System.Data.DataColumnCollection columns = row.Table.Columns;
			// A missing column or a DBNull id leaves the handle unchanged, so loading a partial
			// row never clears a reference.
			if (columns.Contains("ThePerson"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("ThePerson");
				if (refId.HasValue)
				{
					this.refThePerson = ObjectStore.Get<IfcPerson>(refId.Value, false, null);
				}
			}
			if (columns.Contains("TheOrganization"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("TheOrganization");
				if (refId.HasValue)
				{
					this.refTheOrganization = ObjectStore.Get<IfcOrganization>(refId.Value, false, null);
				}
			}
			if (columns.Contains("Roles"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Roles");
				if (refId.HasValue)
				{
					this.aggRoles = ObjectStore.Get<Aggregate<IfcActorRole>>(refId.Value, false, null);
				}
			}
		}
	}
}
