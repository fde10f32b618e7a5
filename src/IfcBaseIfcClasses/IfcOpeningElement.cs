namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public class IfcOpeningElement : IfcFeatureElementSubtraction
	{
		private Aggregate<IfcRelFillsElement> invAggHasFillings;
		public IfcOpeningElementTypeEnum? PredefinedType
		{
			get
			{
				object aux = Attributes["PredefinedType"];
				// An unset or unknown type reads as null.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcOpeningElementTypeEnum), aux)) return (IfcOpeningElementTypeEnum)Enum.Parse(typeof(IfcOpeningElementTypeEnum), aux as string);
				if (aux is IfcOpeningElementTypeEnum) return (IfcOpeningElementTypeEnum?)aux;
				else return null;
			}
			set
			{
				SetAttribute<IfcOpeningElementTypeEnum?>("PredefinedType", value);
			}
		}
		/// <summary>
		/// Read-only inverse link, filled only from the HasFillings id column during loading.
		/// </summary>
		public Aggregate<IfcRelFillsElement> HasFillings
		{
			get
			{
				EnsureLoaded();
				if (invAggHasFillings == null) return null;
				return ObjectStore.Get<Aggregate<IfcRelFillsElement>>(invAggHasFillings);
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			// Base attributes are loaded before this; a missing or DB null column leaves
			// HasFillings null, not empty.
			if(columns.Contains("HasFillings")) aux = row.Field<long?>("HasFillings"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.invAggHasFillings = ObjectStore.Get<Aggregate<IfcRelFillsElement>>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
