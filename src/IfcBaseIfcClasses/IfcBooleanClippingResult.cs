/*
 * Declares a subtype of IfcBooleanResult that adds no members of its own.
 */
namespace Ifc.Base.IfcClasses
{
    public class IfcBooleanClippingResult : IfcBooleanResult 
    {
    }
}
