/*
 * Lets a curve connection carry an axis direction, keeping the resolved IfcDirection in its field
 * and re-reading it from ObjectStore on each get.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralCurveConnection : IfcStructuralConnection
	{
		private IfcDirection refAxisDirection = null;

		public IfcDirection AxisDirection
		{
			get
			{
				base.EnsureLoaded();
				if (this.refAxisDirection == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcDirection>(this.refAxisDirection);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "AxisDirection", value);
				this.refAxisDirection = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("AxisDirection"))
			{
				num = row.Field<long?>("AxisDirection");
			}
			if (num.HasValue)
			{
				// Fetched as a typed object at load time, the same form the setter stores, so both
				// paths leave the getter an object to resolve.
				this.refAxisDirection = ObjectStore.Get<IfcDirection>(num.Value, false, null);
			}
		}
	}
}
