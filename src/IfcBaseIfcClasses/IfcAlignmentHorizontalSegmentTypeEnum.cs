/*
 * Lists the horizontal alignment segment shapes, with no USERDEFINED entry.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAlignmentHorizontalSegmentTypeEnum
    {
        BLOSSCURVE, CIRCULARARC, CLOTHOID, COSINECURVE, CUBIC, HELMERTCURVE, LINE, SINECURVE, VIENNESEBEND
    }
}
