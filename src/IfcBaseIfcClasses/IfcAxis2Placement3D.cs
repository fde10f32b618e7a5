using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAxis2Placement3D : IfcPlacement, IfcAxis2Placement, ISelectClass, IInstance {
		/// <summary>
		/// Both directions are optional; a null getter result means the stored value was absent,
		/// and this class substitutes no global axis.
		/// </summary>
		private IfcDirection refAxis;
		private IfcDirection refRefDirection;
		/// <summary>
		/// the direction of the Z axis, if omitted the global Z axis (also known as world Z axis) is taken.
		/// </summary>
		public IfcDirection Axis {
			get { EnsureLoaded(); return refAxis == null ? null : ObjectStore.Get<IfcDirection>(refAxis); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Axis", value); refAxis = value; }
		}
		/// <summary>
		/// the direction of the X axis, if omitted the global X axis (also known as world X axis) is taken.
		/// </summary>
		public IfcDirection RefDirection {
			get { EnsureLoaded(); return refRefDirection == null ? null : ObjectStore.Get<IfcDirection>(refRefDirection); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "RefDirection", value); refRefDirection = value; }
		}
		/// <summary>
		/// Base values load first, then each direction independently, so one missing column does
		/// not affect the other.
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
