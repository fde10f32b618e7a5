using System;
using System.Linq;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAxis1Placement : IfcPlacement {
		/// <summary>
		/// The location comes from the base placement; only the axis direction is added here.
		/// </summary>
		private IfcDirection refAxis;
		/// <summary>
		/// the direction of the Z axis, the normal to the reference plane for the transformation.
		/// </summary>
		public IfcDirection Axis {
			get { EnsureLoaded(); return refAxis == null ? null : ObjectStore.Get<IfcDirection>(refAxis); }
			set { ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Axis", value); refAxis = value; }
		}
		protected override void LoadValues(System.Data.DataRow row) {
			base.LoadValues(row);
			System.Data.DataColumnCollection cols = row.Table.Columns;
			long? refAxisValue = null;
			if (cols.Contains("Axis")) refAxisValue = row.Field<long?>("Axis");
			// Fetched as a typed direction; if the column is absent, Axis reads as null.
			if (refAxisValue != null) refAxis = ObjectStore.Get<IfcDirection>((long)refAxisValue);
		}
	}

}
