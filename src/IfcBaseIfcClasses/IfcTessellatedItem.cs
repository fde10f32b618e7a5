/*
 * Abstract tessellated geometric item with no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcTessellatedItem : IfcGeometricRepresentationItem
    {
    }
}
