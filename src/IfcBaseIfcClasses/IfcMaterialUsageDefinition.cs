/*
 * Abstract base for material usage definitions that carries the inverse AssociatedTo aggregate.
 * LoadValues reads only the AssociatedTo id column and caches the aggregate. The read-only getter
 * ensures loading and resolves the aggregate through ObjectStore, or returns null when the column
 * was absent or null.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public abstract class IfcMaterialUsageDefinition : Instance, IfcMaterialSelect
	{
		
		private Aggregate<IfcRelAssociatesMaterial> invAggAssociatedTo;
		
		/// <summary>Inverse attribute that returns what IfcRelAssociatesMaterial define this material definition.</summary>
		public Aggregate<IfcRelAssociatesMaterial> AssociatedTo
		{
			get
			{
				EnsureLoaded();
				if (invAggAssociatedTo != null) return ObjectStore.Get<Aggregate<IfcRelAssociatesMaterial>>(invAggAssociatedTo);
				return null;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			DataColumnCollection cols = row.Table.Columns;

			Nullable<Int64> invAssociatedTo = null;
			if (cols.Contains("AssociatedTo")) invAssociatedTo = row.Field<Nullable<Int64>>("AssociatedTo");
			if (invAssociatedTo != null) invAggAssociatedTo = ObjectStore.Get<Aggregate<IfcRelAssociatesMaterial>>(invAssociatedTo.Value);
		}
	}
}
