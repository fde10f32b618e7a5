/*
 * Holds the axis of a surface of revolution as an IfcAxis1Placement. It is written to the store on
 * set and resolved from the row's key column on load.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceOfRevolution exposes the following attributes:
        AxisPosition		- 	IfcAxis1Placement
    */
    public partial class IfcSurfaceOfRevolution: IfcSweptSurface
    {
        IfcAxis1Placement refAxisPosition;
        public IfcAxis1Placement AxisPosition
        {
            get 
			{
				EnsureLoaded(); 
				return refAxisPosition == null ? null : ObjectStore.Get< IfcAxis1Placement>(refAxisPosition); 
			}
			set 
			{
				ObjectStore.SetInstanceAttribute(this, "AxisPosition",value);
				refAxisPosition = value; 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("AxisPosition")) refKey_0 = row.Field<long?>("AxisPosition");
            // The key is turned into an object here, at load time. The getter then only passes
            // that cached object to ObjectStore.Get.
            if (refKey_0  != null) refAxisPosition = ObjectStore.Get< IfcAxis1Placement>(refKey_0.Value, false);
        }
    }
}
