/*
 * Abstract spiral curve with a placement reference. LoadValues records the reference by id as an
 * Unknown, and the Position getter resolves it through ObjectStore on each read.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSpiral : IfcCurve {
		private IInstance refPosition;
		/// <summary>
		/// The setter casts to Instance, so a value not derived from Instance throws
		/// InvalidCastException.
		/// </summary>
		public IfcAxis2Placement Position { get { EnsureLoaded(); return refPosition == null ? null : (IfcAxis2Placement)(ObjectStore.Get(refPosition)); } set { ObjectStore.SetInstanceAttribute(this, @"Position", (Instance)value); refPosition = value; } }
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
			var cols = row.Table.Columns;
			if (cols.Contains(@"Position")) { var refValue = row.Field<long?>(@"Position"); if (refValue.HasValue) refPosition = new Unknown(refValue.Value); }
		}
	}
}
