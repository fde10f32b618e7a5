/*
 * Lists the Boolean operators: difference, intersection, union.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBooleanOperator
    {
        DIFFERENCE, INTERSECTION, UNION
    }
}
