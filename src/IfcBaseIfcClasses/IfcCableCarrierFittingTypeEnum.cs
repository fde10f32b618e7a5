/*
 * Lists the cable carrier fitting kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCableCarrierFittingTypeEnum
    {
        BEND, CONNECTOR, CROSS, JUNCTION, REDUCER, TEE, TRANSITION, USERDEFINED, NOTDEFINED
    }
}
