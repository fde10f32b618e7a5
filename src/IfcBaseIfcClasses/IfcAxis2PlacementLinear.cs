using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAxis2PlacementLinear : IfcPlacement {
		/// <summary>
		/// Both directions are optional and each is read separately from its own column.
		/// </summary>
		private IfcDirection refAxis;
		private IfcDirection refRefDirection;
		/// <summary>
		/// The direction of the gradient axis at the distance along the curve.
		/// </summary>
		public IfcDirection Axis {
			// Returns null when not stored; this class computes no direction from the curve.
			get { EnsureLoaded(); return refAxis == null ? null : ObjectStore.Get<IfcDirection>(refAxis); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Axis", value); refAxis = value; }
		}
		/// <summary>
		/// The direction of the local X axis at the distance along the curve.
		/// </summary>
		public IfcDirection RefDirection {
			get { EnsureLoaded(); return refRefDirection == null ? null : ObjectStore.Get<IfcDirection>(refRefDirection); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "RefDirection", value); refRefDirection = value; }
		}
		/// <summary>
		/// Base placement values load first, so inherited attributes are present before the
		/// directions are resolved.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refAxisValue = null;
			if (cols.Contains("Axis")) refAxisValue = row.Field<long?>("Axis");
			if (refAxisValue != null) refAxis = ObjectStore.Get<IfcDirection>((long)refAxisValue);
			long? refRefDirectionValue = null;
			if (cols.Contains("RefDirection")) refRefDirectionValue = row.Field<long?>("RefDirection");
			if (refRefDirectionValue != null) refRefDirection = ObjectStore.Get<IfcDirection>((long)refRefDirectionValue);
		}
	}

}
