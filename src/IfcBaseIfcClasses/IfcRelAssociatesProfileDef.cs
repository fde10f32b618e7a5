namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// The IfcRelAssociatedProfileDef defines the association of profile definition towards either an item of a textual list or a physical element.
	/// NOTE :ÿThere is no direct relationship to spaces that are specific parts of a building and part of the spatial decomposition, each may have an associated profile definition. This profile definition can be associated to the instance of the IfcSpace using the IfcRelAssignsToProduct relationship.ÿ
	/// HISTORY : New entity in IFC2x2.
	/// </summary>
	public class IfcRelAssociatesProfileDef : IfcRelAssociates
	{
		/// <summary>
		/// Wrapped id of the profile definition, resolved on each read.
		/// </summary>
		private Unknown refRelatingProfileDef;

		/// <summary>
		/// Profile definition or a table of textual definitions (identified by the string reference) the set of data describing the string is associated with.
		/// </summary>
		public IfcProfileDef RelatingProfileDef
		{
			get
			{
				// Loading is forced because LoadValues alone reads the id from the row.
				EnsureLoaded();
				if (refRelatingProfileDef == null) return null;
				return ObjectStore.Get<IfcProfileDef>(refRelatingProfileDef);
			}
			set
			{
				// The id returned by the store is wrapped, so reads always go back through the
				// store.
				long intValue = ObjectStore.SetInstanceAttribute<IfcProfileDef>(this, "RelatingProfileDef", value);
				refRelatingProfileDef = new Unknown(intValue);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingProfileDef;
			intRelatingProfileDef = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the profile definition unset.
			if (cols.Contains("RelatingProfileDef")) intRelatingProfileDef = row.Field<long?>("RelatingProfileDef");
			#pragma warning restore CS0162
			if (intRelatingProfileDef != null) refRelatingProfileDef = new Unknown((long)intRelatingProfileDef);
		}
	}

}
