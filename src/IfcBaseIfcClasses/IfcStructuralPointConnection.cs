/*
 * Stores a point connection's condition coordinate system as a reference to another entity. The
 * reference is written through ObjectStore on set and resolved from a key column when the row
 * loads.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcStructuralPointConnection exposes the following attributes:
        ConditionCoordinateSystem 	- 	IfcAxis2Placement3D
    */
    public partial class IfcStructuralPointConnection: IfcStructuralConnection
    {
        IfcAxis2Placement3D refConditionCoordinateSystem;
        public IfcAxis2Placement3D ConditionCoordinateSystem
        {
            get 
			{
				EnsureLoaded(); 
				return refConditionCoordinateSystem == null ? null : ObjectStore.Get< IfcAxis2Placement3D>(refConditionCoordinateSystem); 
			}
			set 
			{
				// The store is updated before the cached field, so the field changes only after
				// SetInstanceAttribute has returned.
				ObjectStore.SetInstanceAttribute(this, "ConditionCoordinateSystem",value);
				refConditionCoordinateSystem = value; 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("ConditionCoordinateSystem")) refKey_0 = row.Field<long?>("ConditionCoordinateSystem");
            // Unlike the key-wrapping references in other classes, this one resolves the key to an
            // IfcAxis2Placement3D object at load time.
            if (refKey_0  != null) refConditionCoordinateSystem = ObjectStore.Get< IfcAxis2Placement3D>(refKey_0.Value, false);
        }
    }
}
