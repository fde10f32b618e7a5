namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Section kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSectionTypeEnum
    {
        TAPERED, UNIFORM
    }
}
