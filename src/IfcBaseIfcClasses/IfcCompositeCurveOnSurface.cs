using System.Collections.Generic;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Applies to all composite curves capable to interact as boundary descriptions for surfaces.
    ///
    /// <ul type="disc">
    /// <li>List of Errors and Warnings</li>
    /// <li>- CC1 : All Segments must be part of a 2nd order parameter curve</li>
    /// <li>- CC2 : The segments must have a closed polyline</li>
    /// </ul>
    /// </summary>
    public class IfcCompositeCurveOnSurface : IfcCompositeCurve, IfcCurveOnSurface, ISelectClass, IInstance
    {
    }

}
