/*
 * Lists the building element proxy kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBuildingElementProxyTypeEnum
    {
        COMPLEX, ELEMENT, PARTIAL, PROVISIONFORSPACE, PROVISIONFORVOID, USERDEFINED, NOTDEFINED
    }
}
