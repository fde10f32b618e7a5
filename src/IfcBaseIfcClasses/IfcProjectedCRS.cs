/*
 * Projected coordinate reference system that adds three identifier attributes and a map unit
 * reference. The unit is loaded from a data row as an Unknown id placeholder after the base
 * columns and is resolved to an IfcNamedUnit on read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcProjectedCRS : IfcCoordinateReferenceSystem // ENTITY
	{
		public IfcIdentifier VerticalDatum
		{
			get => (IfcIdentifier)(string)Attributes["VerticalDatum"];
			set => SetAttribute("VerticalDatum", (System.String)value);
		}

		public IfcIdentifier MapProjection
		{
			get => (IfcIdentifier)(string)Attributes["MapProjection"];
			set => SetAttribute("MapProjection", (System.String)value);
		}

		public IfcIdentifier MapZone
		{
			get => (IfcIdentifier)(string)Attributes["MapZone"];
			set => SetAttribute("MapZone", (System.String)value);
		}

		private Unknown refMapUnit;
		public IfcNamedUnit MapUnit
		{
			get
			{
				EnsureLoaded();
				if (refMapUnit == null) return null;
				return ObjectStore.Get<IfcNamedUnit>(refMapUnit);
			}
			set
			{
				// The stored reference becomes a new Unknown built from the id that ObjectStore
				// returns, not the IfcNamedUnit passed in.
				long refId = ObjectStore.SetInstanceAttribute(this, "MapUnit", value);
				refMapUnit = new Unknown(refId);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? refIdMapUnit = (long?)null;
			if (dataColumnCollection.Contains("MapUnit"))
				refIdMapUnit = row.Field<long?>("MapUnit");
			if (refIdMapUnit != null)
				refMapUnit = new Unknown((long)refIdMapUnit);
		}
	}


}
