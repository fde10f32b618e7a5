using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef {
		/// <summary>
		/// The outer curve is loaded by the base class; this class adds only the holes.
		/// </summary>
		private Aggregate<IfcCurve> aggInnerCurves;
		/// <summary>
		/// Hole in the bounding curve of the profile. It has to be a closed curve. Currently, only one hole is allowed. CURVE with IfcCompositeCurveOnSurface has been depreciated.
		/// </summary>
		public Aggregate<IfcCurve> InnerCurves {
			get { EnsureLoaded(); return aggInnerCurves == null ? null : ObjectStore.Get<Aggregate<IfcCurve>>(aggInnerCurves); }
			// The store is written before the local field so both agree after a successful set.
			set { ObjectStore.SetAggregateAttribute<IfcCurve>(this, "InnerCurves", value); aggInnerCurves = value; }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? aggInnerCurvesValue = null;
			if (cols.Contains("InnerCurves")) aggInnerCurvesValue = row.Field<long?>("InnerCurves");
			// Absent or null column leaves InnerCurves null, not an empty aggregate.
			if (aggInnerCurvesValue != null) aggInnerCurves = ObjectStore.Get<Aggregate<IfcCurve>>((long)aggInnerCurvesValue);
		}
	}

}
