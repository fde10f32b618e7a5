using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Identifies the origin of a set of data and the version of the application used, by the application developer or vendor from which it was generated.
	/// </summary>
	/// <remarks>
	///  The purpose of this entity is to identify a product and version that is being used by an actor. Application contains the actual application product information being used.
	/// </remarks>
	public class IfcApplication : Instance	{
		/// <summary>
		/// Identifies the version of the application being used.
		/// </summary>
		/// <value>
		/// EXAMPLE '6.0c'
		/// </value>
		/// <remarks>
		///  May be used to store revision information of other non-sequential build models that use release or version names.
		/// </remarks>
		public IfcLabel Version
		{
			// A non-string stored value makes this cast throw InvalidCastException.
			get => (IfcLabel)(string)this.Attributes["Version"];
			set => this.SetAttribute("Version", (string)value);
		}

		/// <summary>
		/// The full name of the application used.
		/// </summary>
		/// <value>
		/// EXAMPLE 'AutoCAD Release 14'
		/// </value>
		public IfcLabel ApplicationFullName
		{
			get => (IfcLabel)(string)this.Attributes["ApplicationFullName"];
			set => this.SetAttribute("ApplicationFullName", (string)value);
		}

		/// <summary>
		/// The unique identifier for the application used.
		/// </summary>
		/// <value>
		/// EXAMPLE 'ACAD'
		/// </value>
		/// <remarks>
		///  This string identifier along with the version should be used for proper preprocessing and filtering in an IFC model server context. This will also allow for proper correction or amendments to the model data contents depending on the version of the application being used.
		/// </remarks>
		public IfcIdentifier ApplicationIdentifier
		{
			// The identifier is stored as its plain string form, matching the getter's cast.
			get => (IfcIdentifier)(string)this.Attributes["ApplicationIdentifier"];
			set => this.SetAttribute("ApplicationIdentifier", (string)value);
		}

		/// <summary>
		///  The organization information of the author or developer of the application being used.
		/// </summary>
		/// <value>
		/// EXAMPLE '#34' where the organization name may be given as 'Autodesk' 
		/// </value>
		private IfcOrganization refApplicationDeveloper;
		/// <summary>
		///  The organization information of the author or developer of the application being used.
		/// </summary>
		/// <value>
		/// EXAMPLE '#34' where the organization name may be given as 'Autodesk' 
		/// </value>
		public IfcOrganization ApplicationDeveloper 
		{
			// EnsureLoaded fills the cached organization from the row before it is tested.
			get
			{
				this.EnsureLoaded();
				if (refApplicationDeveloper == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcOrganization>(refApplicationDeveloper);
			}
			set 
			{
				// The store is written before the cached field. The returned id is unused because
				// the instance itself is cached.
				long instId = ObjectStore.SetInstanceAttribute(this, "ApplicationDeveloper", value);
				refApplicationDeveloper = value;
			}
		}

		/// <summary>
		/// Only the developer reference is read from the row here; the string attributes are read
		/// through Attributes on demand.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			System.Data.DataColumnCollection cs = row.Table.Columns;
			long? refApplicationDeveloperId = null;
			// The check guards against rows whose table lacks this column, where Field would
			// throw.
			if (cs.Contains("ApplicationDeveloper"))
			{
				refApplicationDeveloperId = row.Field<long?>("ApplicationDeveloper");
			}
			// A null id leaves any existing developer reference in place.
			if (refApplicationDeveloperId.HasValue)
			{
				refApplicationDeveloper = ObjectStore.Get<IfcOrganization>(refApplicationDeveloperId.Value, false, null);
			}
		}
	}
}
