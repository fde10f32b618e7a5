/*
 * Lists the building element part kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBuildingElementPartTypeEnum
    {
        APRON, ARMOURUNIT, INSULATION, PRECASTPANEL, SAFETYCAGE, USERDEFINED, NOTDEFINED
    }
}
