/*
 * Lists the channels an action request can arrive through, including USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcActionRequestTypeEnum
    {
        EMAIL, FAX, PHONE, POST, VERBAL, USERDEFINED, NOTDEFINED
    }
}
