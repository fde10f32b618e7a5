/*
 * Base for structural items that can be used wherever the activity assignment select is expected.
 * It carries a read-only inverse aggregate of activity relationships, which EnsureLoaded precedes
 * on each read.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralItem : IfcProduct, IfcStructuralActivityAssignmentSelect, ISelectClass, IInstance
	{
		private Aggregate<IfcRelConnectsStructuralActivity> invAggAssignedStructuralActivity = null;

		public Aggregate<IfcRelConnectsStructuralActivity> AssignedStructuralActivity
		{
			get
			{
				base.EnsureLoaded();
				if (this.invAggAssignedStructuralActivity == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcRelConnectsStructuralActivity>>(this.invAggAssignedStructuralActivity);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			// The aggregate has no setter, so a row lacking this column or holding DBNull leaves
			// it null, and the getter then returns null.
			if (columns.Contains("AssignedStructuralActivity"))
			{
				num = row.Field<long?>("AssignedStructuralActivity");
			}
			if (num.HasValue)
			{
				this.invAggAssignedStructuralActivity = ObjectStore.Get<Aggregate<IfcRelConnectsStructuralActivity>>(num.Value, false, null);
			}
		}

		protected IfcStructuralItem()
		{
		}
	}
}
