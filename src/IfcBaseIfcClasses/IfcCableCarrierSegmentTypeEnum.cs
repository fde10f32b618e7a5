/*
 * Lists the cable carrier segment kinds, from brackets to wireway segments, ending with
 * USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCableCarrierSegmentTypeEnum
    {
        CABLEBRACKET, CABLELADDERSEGMENT, CABLETRAYSEGMENT, CABLETRUNKINGSEGMENT, CATENARYWIRE, CONDUITSEGMENT, DROPPER, CABLETRUNKING, WIREWAYSEGMENT, USERDEFINED, NOTDEFINED
    }
}
