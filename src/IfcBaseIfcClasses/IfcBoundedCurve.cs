/*
 * Declares an abstract curve subtype that adds no members but implements IfcCurveOrEdgeCurve.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcBoundedCurve : IfcCurve, IfcCurveOrEdgeCurve 
    {
    }
}
