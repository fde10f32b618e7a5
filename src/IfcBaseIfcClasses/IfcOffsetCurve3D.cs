namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public class IfcOffsetCurve3D : IfcOffsetCurve
	{
		private IfcDirection refRefDirection;
		public IfcLengthMeasure Distance
		{
			get
			{
				return (double?)Attributes["Distance"];
			}
			set
			{
				SetAttribute<double?>("Distance", value);
			}
		}
		public IfcLogical SelfIntersect
		{
			get
			{
				return (bool?)Attributes["SelfIntersect"];
			}
			set
			{
				SetAttribute<bool?>("SelfIntersect", value);
			}
		}
		public IfcDirection RefDirection
		{
			get 
			{
				EnsureLoaded();
				if (refRefDirection == null) return null;
				return ObjectStore.Get<IfcDirection>(refRefDirection); 
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "RefDirection", value);
				// The field keeps the instance itself after the store records it, unlike
				// BasisCurve, which keeps an id.
				this.refRefDirection = value;
			} 
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			if(columns.Contains("RefDirection")) aux = row.Field<long?>("RefDirection"); // Get row value using DataRos extension method (it avoids object nullity issues)
			// The direction is looked up by id with the second argument false, and stays null when
			// the column is missing.
			if(aux != null) this.refRefDirection = ObjectStore.Get<IfcDirection>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
