using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcArbitraryClosedProfileDef : IfcProfileDef {
		/// <summary>
		/// Stored as an Unknown id wrapper so any curve subtype can be resolved later by the store.
		/// </summary>
		private Unknown refOuterCurve;
		/// <summary>
		/// The bounding curve of the profile. It has to be a closed curve defining the outer limit of the profile. CURVE with IfcCurveOnSurface has been depreciated.
		/// </summary>
		public IfcCurve OuterCurve {
			get { EnsureLoaded(); return refOuterCurve == null ? null : ObjectStore.Get<IfcCurve>(refOuterCurve); }
			// The setter keeps only the id that the store returns, so the cached reference always
			// matches what was written.
			set { long refid = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "OuterCurve", value); refOuterCurve = new Unknown(refid); }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refOuterCurveValue = null;
			if (cols.Contains("OuterCurve")) refOuterCurveValue = row.Field<long?>("OuterCurve");
			if (refOuterCurveValue != null) refOuterCurve = new Unknown((long)refOuterCurveValue);
		}
	}

}
