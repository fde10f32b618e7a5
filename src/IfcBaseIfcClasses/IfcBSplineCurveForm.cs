/*
 * Lists the B-spline curve forms, with UNSPECIFIED for any other.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBSplineCurveForm
    {
        CIRCULAR_ARC, ELLIPTIC_ARC, HYPERBOLIC_ARC, PARABOLIC_ARC, POLYLINE_FORM, UNSPECIFIED
    }
}
