/*
 * Holds only USERDEFINED and NOTDEFINED as burner type values.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBurnerTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
