/*
 * Adds a warping moment to the inherited force and moment components, stored the same way: a
 * nullable double in Attributes under WarpingMoment, converted to the measure type on each read.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    /*
        IfcStructuralLoadSingleForceWarping exposes the following attributes:
        WarpingMoment		- 	System.Nullable<IfcWarpingMomentMeasure>
    */
    public partial class IfcStructuralLoadSingleForceWarping: IfcStructuralLoadSingleForce
    {
        public IfcWarpingMomentMeasure WarpingMoment
        {
            get { return (IfcWarpingMomentMeasure)(double?)Attributes["WarpingMoment"];  }
            set { SetAttribute("WarpingMoment", (double?)value );	}
        }
    }
}
