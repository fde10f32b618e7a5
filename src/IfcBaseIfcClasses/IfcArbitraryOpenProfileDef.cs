/*
 * Binds the profile's open curve to a stored row: LoadValues reads the Curve id after the base
 * profile columns, and the Curve property resolves that id through ObjectStore as an
 * IfcBoundedCurve.
 */
using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcArbitraryOpenProfileDef : IfcProfileDef {
		private Unknown refCurve;
		/// <summary>
		/// The curve to be swept, defined in the 2D profile space.
		/// </summary>
		public IfcBoundedCurve Curve {
			get { EnsureLoaded(); return refCurve == null ? null : ObjectStore.Get<IfcBoundedCurve>(refCurve); }
			// Keeps only the id returned by SetInstanceAttribute, wrapped in a new Unknown, and
			// not the object passed in.
			set { long refid = ObjectStore.SetInstanceAttribute<IfcBoundedCurve>(this, "Curve", value); refCurve = new Unknown(refid); }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refCurveValue = null;
			if (cols.Contains("Curve")) refCurveValue = row.Field<long?>("Curve");
			if (refCurveValue != null) refCurve = new Unknown((long)refCurveValue);
		}
	}

}
