namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Performance history kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPerformanceHistoryTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
