/*
 * Lists the action categories: extraordinary, permanent, variable, user-defined, not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcActionTypeEnum
    {
        EXTRAORDINARY_A, PERMANENT_G, VARIABLE_Q, USERDEFINED, NOTDEFINED
    }
}
