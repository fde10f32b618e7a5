namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Kerb kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcKerbTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
