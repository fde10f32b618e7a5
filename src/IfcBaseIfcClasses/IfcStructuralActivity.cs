/*
 * Exposes a structural activity's attributes through a shared object store. The enum is parsed
 * from the generic attribute map on each read. The applied load and the inverse relationship
 * aggregate are references that LoadValues fills from a data row and the getters resolve through
 * ObjectStore on every read.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralActivity : IfcProduct
	{
		private Unknown refAppliedLoad = null;

		private Aggregate<IfcRelConnectsStructuralActivity> invAggAssignedToStructuralItem = null;

		public IfcGlobalOrLocalEnum GlobalOrLocal
		{
			get
			{
				// A string is used only if it is an exact, case-sensitive enum member name. Any
				// other value, unset included, yields GLOBAL_COORDS, so those cases look the same
				// as a stored GLOBAL_COORDS.
				object obj = base.Attributes["GlobalOrLocal"];
				if (obj is string && !string.IsNullOrEmpty((string)obj) && System.Enum.IsDefined(typeof(IfcGlobalOrLocalEnum), obj))
				{
					return (IfcGlobalOrLocalEnum)System.Enum.Parse(typeof(IfcGlobalOrLocalEnum), (string)obj);
				}
				if (obj is IfcGlobalOrLocalEnum)
				{
					return (IfcGlobalOrLocalEnum)obj;
				}
				return IfcGlobalOrLocalEnum.GLOBAL_COORDS;
			}
			set
			{
				this.SetAttribute<IfcGlobalOrLocalEnum>("GlobalOrLocal", value);
			}
		}

		public IfcStructuralLoad AppliedLoad
		{
			get
			{
				base.EnsureLoaded();
				if (this.refAppliedLoad == null)
				{
					return null;
				}
				return ObjectStore.Get<IfcStructuralLoad>(this.refAppliedLoad);
			}
			set
			{
				// The id returned by the store is wrapped in a new Unknown, so after any set the
				// field is non-null and the getter goes through ObjectStore.Get instead of
				// returning null itself.
				long num2 = ObjectStore.SetInstanceAttribute<IfcStructuralLoad>(this, "AppliedLoad", value);
				this.refAppliedLoad = new Unknown(num2);
			}
		}

		public Aggregate<IfcRelConnectsStructuralActivity> AssignedToStructuralItem
		{
			get
			{
				base.EnsureLoaded();
				if (this.invAggAssignedToStructuralItem == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcRelConnectsStructuralActivity>>(this.invAggAssignedToStructuralItem);
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("AppliedLoad"))
			{
				num = row.Field<long?>("AppliedLoad");
			}
			if (num.HasValue)
			{
				this.refAppliedLoad = new Unknown(num.Value);
			}
			long? num2 = null;
			if (columns.Contains("AssignedToStructuralItem"))
			{
				num2 = row.Field<long?>("AssignedToStructuralItem");
			}
			if (num2.HasValue)
			{
				// The inverse aggregate has no setter; this is the only place it is assigned.
				this.invAggAssignedToStructuralItem = ObjectStore.Get<Aggregate<IfcRelConnectsStructuralActivity>>(num2.Value, false, null);
			}
		}

		protected IfcStructuralActivity()
		{
		}
	}
}
