/*
 * Describes a polynomial curve by a placement and three lists of real coefficients, one per axis.
 * LoadValues reads four ids from a data row. It keeps the placement as an Unknown id wrapper and
 * fetches each coefficient aggregate handle from ObjectStore. Getters call EnsureLoaded and
 * resolve their field through ObjectStore, returning null when nothing was loaded or set. Setters
 * write to ObjectStore first and then update the field.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPolynomialCurve.
	/// </summary>
	public class IfcPolynomialCurve : IfcCurve
	{
		/// <summary>
		/// Stores only an id wrapper; the Position getter resolves it to an IfcPlacement on each
		/// read.
		/// </summary>
		private Unknown refPosition;
		private Aggregate<IfcReal> aggCoefficientsX;
		private Aggregate<IfcReal> aggCoefficientsY;
		private Aggregate<IfcReal> aggCoefficientsZ;

		/// <summary>
		/// IfcPolynomialCurve.Position
		/// </summary>
		public IfcPlacement Position {
			get {
				EnsureLoaded();
				if (refPosition == null)
					return null;
				return ObjectStore.Get<IfcPlacement>(refPosition);
			}
			set {
				// The wrapper is rebuilt from the id that SetInstanceAttribute returns, not from
				// the value passed in.
				var id = ObjectStore.SetInstanceAttribute<IfcPlacement>(this, "Position", value);
				refPosition = new Unknown(id);
			}
		}
		
		/// <summary>
		/// IfcPolynomialCurve.CoefficientsX
		/// </summary>
		public Aggregate<IfcReal> CoefficientsX {
			get {
				EnsureLoaded();
				if (aggCoefficientsX == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcReal>>(aggCoefficientsX);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcReal>(this, "CoefficientsX", value);
				aggCoefficientsX = value;
			}
		}
		
		/// <summary>
		/// IfcPolynomialCurve.CoefficientsY
		/// </summary>
		public Aggregate<IfcReal> CoefficientsY {
			get {
				EnsureLoaded();
				if (aggCoefficientsY == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcReal>>(aggCoefficientsY);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcReal>(this, "CoefficientsY", value);
				aggCoefficientsY = value;
			}
		}
		
		/// <summary>
		/// IfcPolynomialCurve.CoefficientsZ
		/// </summary>
		public Aggregate<IfcReal> CoefficientsZ {
			get {
				EnsureLoaded();
				if (aggCoefficientsZ == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcReal>>(aggCoefficientsZ);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcReal>(this, "CoefficientsZ", value);
				aggCoefficientsZ = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// Each attribute is checked for its column first. A table that lacks a
						// column leaves that field null instead of making row.Field throw.
						var cols = row.Table.Columns; long? refIdPosition=null; if (cols.Contains("Position")) { refIdPosition = row.Field<long?>("Position"); } if (refIdPosition != null) { refPosition = new Unknown((long)refIdPosition); }
						var cols1 = row.Table.Columns; long? aggIdCoefficientsX=null; if (cols1.Contains("CoefficientsX")) { aggIdCoefficientsX = row.Field<long?>("CoefficientsX"); } 
			// The three coefficient lists load independently; any of them can stay null while the
			// others are set.
			if (aggIdCoefficientsX !=null) { aggCoefficientsX = ObjectStore.Get<Aggregate<IfcReal>>((long)aggIdCoefficientsX, false, null); }
						var cols2 = row.Table.Columns; long? aggIdCoefficientsY=null; if (cols2.Contains("CoefficientsY")) { aggIdCoefficientsY = row.Field<long?>("CoefficientsY"); } 
			if (aggIdCoefficientsY !=null) { aggCoefficientsY = ObjectStore.Get<Aggregate<IfcReal>>((long)aggIdCoefficientsY, false, null); }
						var cols3 = row.Table.Columns; long? aggIdCoefficientsZ=null; if (cols3.Contains("CoefficientsZ")) { aggIdCoefficientsZ = row.Field<long?>("CoefficientsZ"); } 
			if (aggIdCoefficientsZ !=null) { aggCoefficientsZ = ObjectStore.Get<Aggregate<IfcReal>>((long)aggIdCoefficientsZ, false, null); }

		}
	}
	// IFCPOLYNOMIALCURVE

}
