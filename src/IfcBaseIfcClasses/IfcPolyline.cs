/*
 * Gives a polyline its list of Cartesian points. LoadValues reads the Points aggregate id from a
 * data row into a handle. The Points getter calls EnsureLoaded, returns null when no id was read,
 * and otherwise fetches the aggregate from ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPolyline.
	/// </summary>
	public class IfcPolyline : IfcBoundedCurve
	{
		private Aggregate<IfcCartesianPoint> aggPoints;

		/// <summary>
		/// IfcPolyline.Points
		/// </summary>
		public Aggregate<IfcCartesianPoint> Points {
			get {
				EnsureLoaded();
				if (aggPoints == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcCartesianPoint>>(aggPoints);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcCartesianPoint>(this, "Points", value);
				aggPoints = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						var cols = row.Table.Columns; long? aggIdPoints=null; if (cols.Contains("Points")) { aggIdPoints = row.Field<long?>("Points"); } 
			if (aggIdPoints !=null) { aggPoints = ObjectStore.Get<Aggregate<IfcCartesianPoint>>((long)aggIdPoints, false, null); }

		}
	}
	// IFCPOLYLINE

}
