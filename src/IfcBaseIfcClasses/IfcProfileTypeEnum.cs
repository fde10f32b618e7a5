namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Profile kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProfileTypeEnum
    {
        AREA, CURVE
    }
}
