/*
 * Links a subedge to its parent edge, which is kept as a store key in an Unknown wrapper and
 * looked up as an IfcEdge on each get.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSubedge exposes the following attributes:
        ParentEdge		  - 	Unknown
    */
    public partial class IfcSubedge: IfcEdge
    {
        Unknown refParentEdge;
        public IfcEdge ParentEdge
        {
            get 
			{
				EnsureLoaded(); 
				return refParentEdge == null ? null : ObjectStore.Get< IfcEdge>(refParentEdge); 
			}
			set 
			{
				// Keeping the returned key rather than the object means the setter and LoadValues
				// leave the field in the same shape: an Unknown built from a long.
				long key = ObjectStore.SetInstanceAttribute(this, "ParentEdge",value);
				refParentEdge = new Unknown(key); 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("ParentEdge")) refKey_0 = row.Field<long?>("ParentEdge");
            if (refKey_0  != null) refParentEdge = new Unknown(refKey_0.Value);
        }
    }
}
