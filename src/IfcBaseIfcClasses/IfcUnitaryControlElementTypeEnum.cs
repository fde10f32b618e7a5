namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Unitary control element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcUnitaryControlElementTypeEnum
    {
        ALARMPANEL, BASESTATIONCONTROLLER, COMBINED, CONTROLPANEL, GASDETECTIONPANEL, HUMIDISTAT, INDICATORPANEL, MIMICPANEL, THERMOSTAT, WEATHERSTATION, USERDEFINED, NOTDEFINED
    }
}
