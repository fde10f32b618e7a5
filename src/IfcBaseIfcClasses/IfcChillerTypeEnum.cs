/*
 * Lists the chiller kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcChillerTypeEnum
    {
        AIRCOOLED, HEATRECOVERY, WATERCOOLED, USERDEFINED, NOTDEFINED
    }
}
