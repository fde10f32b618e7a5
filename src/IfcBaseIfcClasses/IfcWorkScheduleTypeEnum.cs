namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Work schedule kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWorkScheduleTypeEnum
    {
        ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED
    }
}
