namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Flow instrument kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFlowInstrumentTypeEnum
    {
        AMMETER, COMBINED, FREQUENCYMETER, PHASEANGLEMETER, POWERFACTORMETER, PRESSUREGAUGE, THERMOMETER, VOLTMETER, VOLTMETER_PEAK, VOLTMETER_RMS, USERDEFINED, NOTDEFINED
    }
}
