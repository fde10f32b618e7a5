namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Flow meter kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFlowMeterTypeEnum
    {
        ENERGYMETER, GASMETER, OILMETER, WATERMETER, USERDEFINED, NOTDEFINED
    }
}
