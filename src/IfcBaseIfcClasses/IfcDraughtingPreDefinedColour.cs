/*
 * Adds no members; everything comes from IfcPreDefinedColour.
 */
namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    
    
    public class IfcDraughtingPreDefinedColour : IfcPreDefinedColour
    {
    }
}
