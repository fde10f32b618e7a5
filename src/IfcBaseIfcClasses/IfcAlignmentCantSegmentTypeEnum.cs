/*
 * Lists the cant segment shapes of an alignment, with no USERDEFINED entry.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAlignmentCantSegmentTypeEnum
    {
        BLOSSCURVE, CONSTANTCANT, COSINECURVE, HELMERTCURVE, LINEARTRANSITION, SINECURVE, VIENNESEBEND
    }
}
