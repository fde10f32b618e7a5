namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Liquid terminal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcLiquidTerminalTypeEnum
    {
        HOSEREEL, LOADINGARM, USERDEFINED, NOTDEFINED
    }
}
