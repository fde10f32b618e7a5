/*
 * Lists the air terminal kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAirTerminalTypeEnum
    {
        DIFFUSER, GRILLE, LOUVRE, REGISTER, USERDEFINED, NOTDEFINED
    }
}
