namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Construction product resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcConstructionProductResourceTypeEnum
    {
        ASSEMBLY, FORMWORK, USERDEFINED, NOTDEFINED
    }
}
