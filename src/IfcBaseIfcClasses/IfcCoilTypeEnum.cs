/*
 * Lists the coil kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcCoilTypeEnum
    {
        DXCOOLINGCOIL, ELECTRICHEATINGCOIL, GASHEATINGCOIL, HYDRONICCOIL, STEAMHEATINGCOIL, WATERCOOLINGCOIL, WATERHEATINGCOIL, USERDEFINED, NOTDEFINED
    }
}
