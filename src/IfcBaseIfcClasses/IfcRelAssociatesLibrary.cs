namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatedLibrary defines the association of classify an object towards a classification library. This will then associate instances of IfcPropertySet, IfcMaterialProperties and IfcRelAssociatesClassification withgin building model to classification items in the classification library.
	/// </summary>
	public class IfcRelAssociatesLibrary : IfcRelAssociates
	{
		/// <summary>
		/// General instance field because the library is a select; filled with a bare id on load.
		/// </summary>
		private IInstance refRelatingLibrary;

		/// <summary>
		/// Identifies the classification library that is referenced for the related object. Note that for the reading application of the IFC model, the instance attached here must either be included (has been exported) in the set of information being related to, or has been made loadable from separated library table.
		/// </summary>
		public IfcLibrarySelect RelatingLibrary
		{
			get
			{
				// Loading first ensures a library read from a row is reported.
				EnsureLoaded();
				if (refRelatingLibrary == null) return null;
				// The untyped lookup is cast to the select type and throws if the stored object is
				// not a member.
				return (IfcLibrarySelect)ObjectStore.Get(refRelatingLibrary);
			}
			set
			{
				// The value is cast to Instance for the store call, and the field keeps the given
				// object.
				ObjectStore.SetInstanceAttribute(this, "RelatingLibrary", (Instance)value);
				refRelatingLibrary = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingLibrary;
			intRelatingLibrary = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the library unset.
			if (cols.Contains("RelatingLibrary")) intRelatingLibrary = row.Field<long?>("RelatingLibrary");
			#pragma warning restore CS0162
			if (intRelatingLibrary != null) refRelatingLibrary = new Unknown((long)intRelatingLibrary);
		}
	}

}
