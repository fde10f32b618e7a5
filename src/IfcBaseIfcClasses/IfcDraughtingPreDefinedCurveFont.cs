/*
 * Adds no members; everything comes from IfcPreDefinedCurveFont.
 */
namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    
    
    public class IfcDraughtingPreDefinedCurveFont : IfcPreDefinedCurveFont
    {
    }
}
