/*
 * Lists the cable fitting kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCableFittingTypeEnum
    {
        CONNECTOR, ENTRY, EXIT, FANOUT, JUNCTION, TRANSITION, USERDEFINED, NOTDEFINED
    }
}
