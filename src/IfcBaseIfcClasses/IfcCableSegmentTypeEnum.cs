/*
 * Lists the cable segment kinds, from busbar to wire-pair segments, ending with USERDEFINED and
 * NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCableSegmentTypeEnum
    {
        BUSBARSEGMENT, CABLESEGMENT, CONDUCTORSEGMENT, CONTACTWIRESEGMENT, CORESEGMENT, FIBERSEGMENT, FIBERTUBE, OPTICALCABLESEGMENT, STITCHWIRE, WIREPAIRSEGMENT, USERDEFINED, NOTDEFINED
    }
}
