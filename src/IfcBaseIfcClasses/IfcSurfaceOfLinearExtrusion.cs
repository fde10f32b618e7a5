/*
 * Describes a surface made by linear extrusion. The depth is kept as a nullable double in
 * Attributes, and the extrusion direction is held as an IfcDirection object that LoadValues
 * resolves from its key column.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data;
    using Ifc.Base;
    /*
        IfcSurfaceOfLinearExtrusion exposes the following attributes:
        Depth			   - 	System.Nullable<IfcLengthMeasure>
        ExtrudedDirection   - 	IfcDirection
    */
    public partial class IfcSurfaceOfLinearExtrusion: IfcSweptSurface
    {
        public IfcLengthMeasure Depth
        {
            get { return (IfcLengthMeasure)(double?)Attributes["Depth"];  }
            set { SetAttribute("Depth", (double?)value );	}
        }
        IfcDirection refExtrudedDirection;
        public IfcDirection ExtrudedDirection
        {
            get 
			{
				EnsureLoaded(); 
				// The cached object is passed back through ObjectStore.Get, so the getter returns
				// what the store gives for it, not necessarily the cached field itself.
				return refExtrudedDirection == null ? null : ObjectStore.Get< IfcDirection>(refExtrudedDirection); 
			}
			set 
			{
				ObjectStore.SetInstanceAttribute(this, "ExtrudedDirection",value);
				refExtrudedDirection = value; 
			}
        }
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? refKey_0 = null;
            if (cols.Contains("ExtrudedDirection")) refKey_0 = row.Field<long?>("ExtrudedDirection");
            if (refKey_0  != null) refExtrudedDirection = ObjectStore.Get< IfcDirection>(refKey_0.Value, false);
        }
    }
}
