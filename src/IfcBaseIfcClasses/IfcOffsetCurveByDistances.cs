namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public class IfcOffsetCurveByDistances : IfcOffsetCurve
	{
		private Aggregate<IfcPointByDistanceExpression> aggOffsetValues;
		public IfcLabel Tag
		{
			get
			{
				// The stored value must be a string or null; other types make the cast throw.
				return (string)Attributes["Tag"];
			}
			set
			{
				SetAttribute<string>("Tag", value);
			}
		}
		public Aggregate<IfcPointByDistanceExpression> OffsetValues
		{
			get 
			{
				EnsureLoaded();
				if (aggOffsetValues == null) return null;
				return ObjectStore.Get<Aggregate<IfcPointByDistanceExpression>>(aggOffsetValues); 
			}
			set
			{
				// The aggregate is written to the store first, then cached locally for later
				// reads.
				ObjectStore.SetAggregateAttribute<IfcPointByDistanceExpression>(this, "OffsetValues", value);
				this.aggOffsetValues = value;
			} 
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			// Without an OffsetValues column the aggregate stays null rather than empty.
			if(columns.Contains("OffsetValues")) aux = row.Field<long?>("OffsetValues"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.aggOffsetValues = ObjectStore.Get<Aggregate<IfcPointByDistanceExpression>>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
