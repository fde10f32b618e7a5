/*
 * Links a polygon loop to its list of Cartesian points. LoadValues turns the row's Polygon id into
 * an aggregate handle. The Polygon getter calls EnsureLoaded and then fetches that aggregate from
 * ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPolyLoop.
	/// </summary>
	public class IfcPolyLoop : IfcLoop
	{
		private Aggregate<IfcCartesianPoint> aggPolygon;

		/// <summary>
		/// IfcPolyLoop.Polygon
		/// </summary>
		public Aggregate<IfcCartesianPoint> Polygon {
			get {
				EnsureLoaded();
				if (aggPolygon == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcCartesianPoint>>(aggPolygon);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcCartesianPoint>(this, "Polygon", value);
				aggPolygon = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						var cols = row.Table.Columns; long? aggIdPolygon=null; if (cols.Contains("Polygon")) { aggIdPolygon = row.Field<long?>("Polygon"); } 
			// A missing Polygon column or a null id leaves the handle null, so the getter returns
			// null.
			if (aggIdPolygon !=null) { aggPolygon = ObjectStore.Get<Aggregate<IfcCartesianPoint>>((long)aggIdPolygon, false, null); }

		}
	}
	// IFCPOLYLOOP

}
