/*
 * Maps a person record onto a generic attribute store. Scalar text attributes live in the
 * inherited Attributes dictionary. Each list-valued attribute keeps a private handle that
 * LoadValues fills from a DataRow, and its getter resolves that handle through ObjectStore.Get on
 * every read. Setters write through ObjectStore first and cache the value afterwards. EngagedIn
 * has no setter and is written only by LoadValues. LoadValues does not call base.LoadValues, so it
 * fills only the six handles declared here.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	
	public partial class IfcPerson : Instance, IfcActorSelect, ISelectClass, IInstance, IfcObjectReferenceSelect, IfcResourceObjectSelect
	{
		/// <summary>
		/// Handle for the MiddleNames list. It stays null until LoadValues finds a non-null id or
		/// the setter runs; the other agg fields follow the same rule.
		/// </summary>
		private Aggregate<IfcLabel> aggMiddleNames;
		
		private Aggregate<IfcLabel> aggPrefixTitles;
		
		private Aggregate<IfcLabel> aggSuffixTitles;
		
		private Aggregate<IfcActorRole> aggRoles;
		
		private Aggregate<IfcAddress> aggAddresses;
		
		/// <summary>
		/// Handle for EngagedIn, the only list here without a setter, so LoadValues is its sole
		/// writer.
		/// </summary>
		private Aggregate<IfcPersonAndOrganization> invAggEngagedIn;
		
		public IfcIdentifier Identification
		{
			get
			{
				// The stored object is cast to string before the conversion to IfcIdentifier, so
				// any non-string value in the dictionary throws InvalidCastException.
				return ((IfcIdentifier)(((string)(this.Attributes["Identification"]))));
			}
			set
			{
				// Stored as a plain string, the same shape the getter casts back from.
				this.SetAttribute<System.String>("Identification", value);
			}
		}
		
		public IfcLabel FamilyName
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["FamilyName"]))));
			}
			set
			{
				this.SetAttribute<System.String>("FamilyName", value);
			}
		}
		
		public IfcLabel GivenName
		{
			get
			{
				return ((IfcLabel)(((string)(this.Attributes["GivenName"]))));
			}
			set
			{
				this.SetAttribute<System.String>("GivenName", value);
			}
		}
		
		public Aggregate<IfcLabel> MiddleNames
		{
			get
			{
				// EnsureLoaded is called before the null test. A null handle returns null without
				// calling ObjectStore.
				this.EnsureLoaded();
				if ((this.aggMiddleNames == null))
				{
					return null;
				}
				// The cached handle is passed to ObjectStore.Get and that call's result is
				// returned, not the field itself.
				return ObjectStore.Get<Aggregate<IfcLabel>>(this.aggMiddleNames);
			}
			set
			{
				// The store is updated before the field, so if SetAggregateAttribute throws, the
				// cached handle keeps its old value.
				ObjectStore.SetAggregateAttribute(this, "MiddleNames", value);
				this.aggMiddleNames = value;
			}
		}
		
		public Aggregate<IfcLabel> PrefixTitles
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggPrefixTitles == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcLabel>>(this.aggPrefixTitles);
			}
			set
			{
				ObjectStore.SetAggregateAttribute(this, "PrefixTitles", value);
				this.aggPrefixTitles = value;
			}
		}
		
		public Aggregate<IfcLabel> SuffixTitles
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggSuffixTitles == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcLabel>>(this.aggSuffixTitles);
			}
			set
			{
				ObjectStore.SetAggregateAttribute(this, "SuffixTitles", value);
				this.aggSuffixTitles = value;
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
		
		public Aggregate<IfcAddress> Addresses
		{
			get
			{
				this.EnsureLoaded();
				if ((this.aggAddresses == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcAddress>>(this.aggAddresses);
			}
			set
			{
				ObjectStore.SetAggregateAttribute(this, "Addresses", value);
				this.aggAddresses = value;
			}
		}
		
		public Aggregate<IfcPersonAndOrganization> EngagedIn
		{
			get
			{
				this.EnsureLoaded();
				if ((this.invAggEngagedIn == null))
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcPersonAndOrganization>>(this.invAggEngagedIn);
			}
		}
		
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Each block below runs only when the row's table has that column, so a row without it
			// leaves the matching handle untouched.
			System.Data.DataColumnCollection columns = row.Table.Columns;
			if (columns.Contains("MiddleNames"))
			{
				// Field<long?> yields null for a DBNull cell. The HasValue test then leaves the
				// handle as it was instead of clearing it.
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("MiddleNames");
				if (refId.HasValue)
				{
					// The id is turned into a handle through ObjectStore.Get with the extra
					// arguments false and null; the getter passes that handle to ObjectStore.Get
					// again on each read.
					this.aggMiddleNames = ObjectStore.Get<Aggregate<IfcLabel>>(refId.Value, false, null);
				}
			}
			if (columns.Contains("PrefixTitles"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("PrefixTitles");
				if (refId.HasValue)
				{
					this.aggPrefixTitles = ObjectStore.Get<Aggregate<IfcLabel>>(refId.Value, false, null);
				}
			}
			if (columns.Contains("SuffixTitles"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("SuffixTitles");
				if (refId.HasValue)
				{
					this.aggSuffixTitles = ObjectStore.Get<Aggregate<IfcLabel>>(refId.Value, false, null);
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
			if (columns.Contains("Addresses"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("Addresses");
				if (refId.HasValue)
				{
					this.aggAddresses = ObjectStore.Get<Aggregate<IfcAddress>>(refId.Value, false, null);
				}
			}
			if (columns.Contains("EngagedIn"))
			{
				System.Nullable<long> refId = row.Field<System.Nullable<long>>("EngagedIn");
				if (refId.HasValue)
				{
					// The same id-to-handle step fills the read-only EngagedIn handle.
					this.invAggEngagedIn = ObjectStore.Get<Aggregate<IfcPersonAndOrganization>>(refId.Value, false, null);
				}
			}
		}
	}
}
