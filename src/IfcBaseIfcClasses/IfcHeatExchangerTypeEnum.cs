namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Heat exchanger kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcHeatExchangerTypeEnum
    {
        PLATE, SHELLANDTUBE, TURNOUTHEATING, USERDEFINED, NOTDEFINED
    }
}
