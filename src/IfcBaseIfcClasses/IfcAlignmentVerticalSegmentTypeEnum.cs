/*
 * Lists the vertical alignment segment shapes, with no USERDEFINED entry.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAlignmentVerticalSegmentTypeEnum
    {
        CIRCULARARC, CLOTHOID, CONSTANTGRADIENT, PARABOLICARC
    }
}
