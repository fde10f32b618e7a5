/*
 * Lists the change actions: added, deleted, modified, no change, not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcChangeActionEnum
    {
        ADDED, DELETED, MODIFIED, NOCHANGE, NOTDEFINED
    }
}
