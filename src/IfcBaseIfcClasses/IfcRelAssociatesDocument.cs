namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatedDocument defines the association of a document towards a set of objects, wich are either
	/// product either at occurrence level or type level,
	/// processes, either at occurrence level or type level,
	/// controls,
	/// resources, either at occurrence or type level, alternatively referencing a material) or
	/// actors.
	/// </summary>
	public class IfcRelAssociatesDocument : IfcRelAssociates
	{
		/// <summary>
		/// General instance field because the document is a select; loading keeps a bare id.
		/// </summary>
		private IInstance refRelatingDocument;

		/// <summary>
		/// Identifies the document that is referenced for the related object.
		/// </summary>
		public IfcDocumentSelect RelatingDocument
		{
			get
			{
				EnsureLoaded();
				if (refRelatingDocument == null) return null;
				// The untyped store result is cast to the select type and throws if the object is
				// not a member.
				return (IfcDocumentSelect)ObjectStore.Get(refRelatingDocument);
			}
			set
			{
				// The value is cast to Instance for the store call and then kept as given.
				ObjectStore.SetInstanceAttribute(this, "RelatingDocument", (Instance)value);
				refRelatingDocument = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingDocument;
			intRelatingDocument = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the document unset.
			if (cols.Contains("RelatingDocument")) intRelatingDocument = row.Field<long?>("RelatingDocument");
			#pragma warning restore CS0162
			if (intRelatingDocument != null) refRelatingDocument = new Unknown((long)intRelatingDocument);
		}
	}

}
