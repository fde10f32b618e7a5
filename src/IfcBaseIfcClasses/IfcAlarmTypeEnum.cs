/*
 * Lists the alarm device kinds, ending with USERDEFINED and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAlarmTypeEnum
    {
        BELL, BREAKGLASSBUTTON, LIGHT, MANUALPULLBOX, RAILWAYCROCODILE, RAILWAYDETONATOR, SIREN, WHISTLE, USERDEFINED, NOTDEFINED
    }
}
