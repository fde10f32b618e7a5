namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Sign kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSignTypeEnum
    {
        MARKER, MIRROR, PICTORAL, USERDEFINED, NOTDEFINED
    }
}
