namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Switching device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSwitchingDeviceTypeEnum
    {
        CONTACTOR, DIMMERSWITCH, EMERGENCYSTOP, KEYPAD, MOMENTARYSWITCH, RELAY, SELECTORSWITCH, STARTER, START_AND_STOP_EQUIPMENT, SWITCHDISCONNECTOR, TOGGLESWITCH, USERDEFINED, NOTDEFINED
    }
}
