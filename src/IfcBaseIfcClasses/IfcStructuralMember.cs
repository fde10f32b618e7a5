/*
 * Gives a structural member a read-only list of the relationship objects that connect it, resolved
 * from a key column when the entity's row loads.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcStructuralMember exposes the following attributes:
        ConnectedBy			- 	Aggregate of IfcRelConnectsStructuralMember
    */
    public abstract partial class IfcStructuralMember: IfcStructuralItem
    {
        /// <summary>
        /// Only LoadValues assigns this field, since the property has no setter, so it stays null
        /// when the row carries no key.
        /// </summary>
        Aggregate< IfcRelConnectsStructuralMember> invAggConnectedBy;
        public Aggregate< IfcRelConnectsStructuralMember> ConnectedBy
        {
            get 
			{ 
				EnsureLoaded(); 
				return invAggConnectedBy == null ? null : ObjectStore.Get< Aggregate<IfcRelConnectsStructuralMember> >(invAggConnectedBy); 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? invKey_0 = null;
            // A missing column or a DBNull cell leaves the key null, and the field then keeps its
            // current value.
            if (cols.Contains("ConnectedBy")) invKey_0 = row.Field<long?>("ConnectedBy");
            if (invKey_0  != null) invAggConnectedBy = ObjectStore.Get< Aggregate< IfcRelConnectsStructuralMember> >(invKey_0.Value, false);
        }
    }
}
