/*
 * Adds no members; all behaviour is inherited from IfcFaceSurface.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcAdvancedFace : IfcFaceSurface
    {
    }
}
