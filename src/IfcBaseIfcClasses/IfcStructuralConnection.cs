/*
 * Gives structural connections an applied boundary condition and a read-only inverse aggregate of
 * member connections. The condition is stored as an id in Unknown and resolved through ObjectStore
 * on read. Only LoadValues can assign the aggregate.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralConnection : IfcStructuralItem
	{
		private Unknown refAppliedCondition = null;

		private Aggregate<IfcRelConnectsStructuralMember> invAggConnectsStructuralMembers = null;

		public IfcBoundaryCondition AppliedCondition
		{
			get
			{
				base.EnsureLoaded();
				if (this.refAppliedCondition == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcBoundaryCondition>(this.refAppliedCondition);
			}
			set
			{
				// Any set leaves a non-null Unknown, so later reads go through ObjectStore.Get
				// even when null was assigned.
				long num2 = ObjectStore.SetInstanceAttribute<IfcBoundaryCondition>(this, "AppliedCondition", value);
				this.refAppliedCondition = new Unknown(num2);
			}
		}

		public Aggregate<IfcRelConnectsStructuralMember> ConnectsStructuralMembers
		{
			get
			{
				base.EnsureLoaded();
				if (this.invAggConnectsStructuralMembers == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcRelConnectsStructuralMember>>(this.invAggConnectsStructuralMembers);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("AppliedCondition"))
			{
				num = row.Field<long?>("AppliedCondition");
			}
			if (num.HasValue)
			{
				// Only the raw id is kept; the condition object is looked up each time the getter
				// runs.
				this.refAppliedCondition = new Unknown(num.Value);
			}
			long? num2 = null;
			if (columns.Contains("ConnectsStructuralMembers"))
			{
				num2 = row.Field<long?>("ConnectsStructuralMembers");
			}
			if (num2.HasValue)
			{
				// Unlike AppliedCondition, the aggregate is fetched from the store at load time.
				this.invAggConnectsStructuralMembers = ObjectStore.Get<Aggregate<IfcRelConnectsStructuralMember>>(num2.Value, false, null);
			}
		}

		protected IfcStructuralConnection()
		{
		}
	}
}
