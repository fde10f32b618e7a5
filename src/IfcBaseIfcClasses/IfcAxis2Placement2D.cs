/*
 * Gives a 2D placement its longitudinal direction. LoadValues reads the RefDirection id after the
 * base placement columns and fetches the IfcDirection from ObjectStore, and the getter resolves
 * that cached object again after EnsureLoaded.
 */
using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAxis2Placement2D : IfcPlacement, IfcAxis2Placement, ISelectClass, IInstance {
		private IfcDirection refRefDirection;
		/// <summary>
		/// the direction of the longitudinal axis.
		/// </summary>
		public IfcDirection RefDirection {
			get { EnsureLoaded(); return refRefDirection == null ? null : ObjectStore.Get<IfcDirection>(refRefDirection); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "RefDirection", value); refRefDirection = value; }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refRefDirectionValue = null;
			if (cols.Contains("RefDirection")) refRefDirectionValue = row.Field<long?>("RefDirection");
			// A missing or DBNull RefDirection column leaves the field unchanged, so the getter
			// returns null if nothing was ever loaded or set.
			if (refRefDirectionValue != null) refRefDirection = ObjectStore.Get<IfcDirection>((long)refRefDirectionValue);
		}
	}

}
