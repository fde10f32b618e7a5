namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Work plan kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWorkPlanTypeEnum
    {
        ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED
    }
}
