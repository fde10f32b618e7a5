/*
 * Lists where a connection attaches: at end, along path, at start, or not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcConnectionTypeEnum
    {
        ATEND, ATPATH, ATSTART, NOTDEFINED
    }
}
