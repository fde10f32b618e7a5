namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Sub contract resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSubContractResourceTypeEnum
    {
        PURCHASE, WORK, USERDEFINED, NOTDEFINED
    }
}
