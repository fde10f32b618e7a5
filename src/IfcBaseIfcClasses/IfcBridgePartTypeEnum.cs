/*
 * Lists the bridge part kinds, from abutment to superstructure, ending with USERDEFINED and
 * NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBridgePartTypeEnum
    {
        ABUTMENT, DECK, DECK_SEGMENT, FOUNDATION, PIER, PIER_SEGMENT, PYLON, SUBSTRUCTURE, SUPERSTRUCTURE, SURFACESTRUCTURE, USERDEFINED, NOTDEFINED
    }
}
