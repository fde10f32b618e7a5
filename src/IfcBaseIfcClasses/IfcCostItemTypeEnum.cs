namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Cost item kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCostItemTypeEnum
    {
        USERDEFINED, NOTDEFINED
    }
}
