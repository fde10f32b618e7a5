namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Work calendar kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWorkCalendarTypeEnum
    {
        FIRSTSHIFT, SECONDSHIFT, THIRDSHIFT, USERDEFINED, NOTDEFINED
    }
}
