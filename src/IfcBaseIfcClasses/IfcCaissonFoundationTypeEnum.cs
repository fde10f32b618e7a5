/*
 * Lists the caisson foundation kinds: caisson, well, user-defined, not defined.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCaissonFoundationTypeEnum
    {
        CAISSON, WELL, USERDEFINED, NOTDEFINED
    }
}
