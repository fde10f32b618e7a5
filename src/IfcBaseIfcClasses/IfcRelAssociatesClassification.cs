namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatedClassification defines the association between classification items one side and either products or product types, processes of process types, controls and resources or resource types on the other site
	/// NOTE :ÿThere is no direct relationship to spaces that are specific parts of a buildings and part of the spatial decomposition, each may have an associated classification. This classification can be associated to the instance of the IfcSpace using the IfcRelAssignsToProduct relationship.ÿ
	/// For associationt to the classification table, IfcRelAssociatesLibrary has to be used. For use of IfcClassificationReference referencing an IfcClassification, IfcRelAssociatesClassification has to be used.
	/// </summary>
	public class IfcRelAssociatesClassification : IfcRelAssociates
	{
		/// <summary>
		/// General instance field because the classification is a select; loading stores only a
		/// wrapped id.
		/// </summary>
		private IInstance refRelatingClassification;

		/// <summary>
		/// Identifies the external classification that is referenced for the related object.
		/// </summary>
		public IfcClassificationSelect RelatingClassification
		{
			get
			{
				// Forces loading so that a classification read from a row is visible.
				EnsureLoaded();
				if (refRelatingClassification == null) return null;
				// The untyped store result is cast to the select type and throws if the object is
				// not a member.
				return (IfcClassificationSelect)ObjectStore.Get(refRelatingClassification);
			}
			set
			{
				// The value is cast to Instance for the store call and then kept as given, not
				// replaced by an id.
				ObjectStore.SetInstanceAttribute(this, "RelatingClassification", (Instance)value);
				refRelatingClassification = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingClassification;
			intRelatingClassification = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the classification unset.
			if (cols.Contains("RelatingClassification")) intRelatingClassification = row.Field<long?>("RelatingClassification");
			#pragma warning restore CS0162
			if (intRelatingClassification != null) refRelatingClassification = new Unknown((long)intRelatingClassification);
		}
	}

}
