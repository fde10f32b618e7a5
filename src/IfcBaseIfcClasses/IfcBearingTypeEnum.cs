/*
 * Lists the bearing kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBearingTypeEnum
    {
        CYLINDRICAL, DISK, ELASTOMERIC, GUIDE, POT, ROCKER, ROLLER, SPHERICAL, USERDEFINED, NOTDEFINED
    }
}
