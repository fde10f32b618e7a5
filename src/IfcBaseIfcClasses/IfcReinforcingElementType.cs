/*
 * Declares an abstract reinforcing element type that adds no members to its base.
 */
namespace Ifc.Base.IfcClasses
{
    public abstract class IfcReinforcingElementType : IfcElementComponentType
    {
    }
}
