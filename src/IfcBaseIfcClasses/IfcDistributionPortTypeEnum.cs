namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Distribution port kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDistributionPortTypeEnum
    {
        CABLE, CABLECARRIER, DUCT, PIPE, WIRELESS, USERDEFINED, NOTDEFINED
    }
}
