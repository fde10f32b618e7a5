/*
 * Holds a half-space's placement and boundary curve as references into ObjectStore. LoadValues
 * records both ids from a data row. Each getter calls EnsureLoaded and resolves its field through
 * ObjectStore.Get. Each setter writes through ObjectStore before updating its field.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPolygonalBoundedHalfSpace.
	/// </summary>
	public class IfcPolygonalBoundedHalfSpace : IfcHalfSpaceSolid
	{
		private IfcAxis2Placement3D refPosition;
		/// <summary>
		/// Kept as an Unknown id wrapper, not a typed instance; the getter resolves it as
		/// IfcBoundedCurve on each read.
		/// </summary>
		private Unknown refPolygonalBoundary;

		/// <summary>
		/// IfcPolygonalBoundedHalfSpace.Position
		/// </summary>
		public IfcAxis2Placement3D Position {
			get {
				EnsureLoaded();
				if (refPosition == null)
					return null;
				return ObjectStore.Get<IfcAxis2Placement3D>(refPosition);
			}
			set {
				ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "Position", value);
				refPosition = value;
			}
		}
		
		/// <summary>
		/// IfcPolygonalBoundedHalfSpace.PolygonalBoundary
		/// </summary>
		public IfcBoundedCurve PolygonalBoundary {
			get {
				EnsureLoaded();
				if (refPolygonalBoundary == null)
					return null;
				return ObjectStore.Get<IfcBoundedCurve>(refPolygonalBoundary);
			}
			set {
				// The field wraps the id returned by SetInstanceAttribute, not the object passed
				// in.
				var id = ObjectStore.SetInstanceAttribute<IfcBoundedCurve>(this, "PolygonalBoundary", value);
				refPolygonalBoundary = new Unknown(id);
			}
		}
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						var cols = row.Table.Columns; long? refIdPosition=null; if (cols.Contains("Position")) { refIdPosition = row.Field<long?>("Position"); } if (refIdPosition != null) { refPosition = ObjectStore.Get<IfcAxis2Placement3D>((long)refIdPosition, false, null); }
						// Unlike Position, the boundary is not fetched here; only an Unknown
						// wrapper around the id is stored.
						var cols1 = row.Table.Columns; long? refIdPolygonalBoundary=null; if (cols1.Contains("PolygonalBoundary")) { refIdPolygonalBoundary = row.Field<long?>("PolygonalBoundary"); } if (refIdPolygonalBoundary != null) { refPolygonalBoundary = new Unknown((long)refIdPolygonalBoundary); }
		}
	}
	// IFCPOLYGONALBOUNDEDHALFSPACE

}
