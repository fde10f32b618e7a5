/*
 * Exposes a library reference's attributes: two text values kept in the shared Attributes map, one
 * referenced library and a read-only collection of association relations. References are resolved
 * lazily. LoadValues turns the ids in a DataRow into objects held in private fields. Each getter
 * first calls EnsureLoaded and then passes the stored object through ObjectStore.Get.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLibraryReference : IfcExternalReference, IfcLibrarySelect, ISelectClass, IInstance
	{
		private IfcLibraryInformation refReferencedLibrary;
		/// <summary>
		/// Has no setter, so LoadValues is the only place that fills it, from the
		/// LibraryRefForObjects column.
		/// </summary>
		private Aggregate<IfcRelAssociatesLibrary> invAggLibraryRefForObjects;
		public IfcText Description
		{
			get { return (IfcText)(string)this.Attributes["Description"]; }
			set { this.SetAttribute<string>("Description", (string)value); }
		}
		public IfcLanguageId Language
		{
			get { return (IfcLanguageId)(string)this.Attributes["Language"]; }
			set { this.SetAttribute<string>("Language", (string)value); }
		}
		public IfcLibraryInformation ReferencedLibrary
		{
			get
			{
				this.EnsureLoaded();
				return refReferencedLibrary == null ? null : ObjectStore.Get<IfcLibraryInformation>(refReferencedLibrary);
			}
			set
			{
				// The store is updated before the local field, so if SetInstanceAttribute throws,
				// the field keeps its old value.
				ObjectStore.SetInstanceAttribute<IfcLibraryInformation>(this, "ReferencedLibrary", value);
				refReferencedLibrary = value;
			}
		}
		public Aggregate<IfcRelAssociatesLibrary> LibraryRefForObjects
		{
			get
			{
				this.EnsureLoaded();
				return invAggLibraryRefForObjects == null ? null : ObjectStore.Get<Aggregate<IfcRelAssociatesLibrary>>(invAggLibraryRefForObjects);
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Inherited columns are loaded first; this class's own columns are read after them.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			// A missing column or a null cell gives no id, and the field keeps whatever it held
			// before, which is null unless it was set earlier.
			long? referencedLibraryId = columns.Contains("ReferencedLibrary") ? row.Field<long?>("ReferencedLibrary") : null;
			if (referencedLibraryId.HasValue)
			{
				refReferencedLibrary = ObjectStore.Get<IfcLibraryInformation>(referencedLibraryId.Value, false, null);
			}
			long? libraryRefForObjectsId = columns.Contains("LibraryRefForObjects") ? row.Field<long?>("LibraryRefForObjects") : null;
			if (libraryRefForObjectsId.HasValue)
			{
				invAggLibraryRefForObjects = ObjectStore.Get<Aggregate<IfcRelAssociatesLibrary>>(libraryRefForObjectsId.Value, false, null);
			}
		}
	}
}
