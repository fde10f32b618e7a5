/*
 * Declares a subtype of IfcCompositeCurveOnSurface with no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBoundaryCurve : IfcCompositeCurveOnSurface 
    {
    }
}
