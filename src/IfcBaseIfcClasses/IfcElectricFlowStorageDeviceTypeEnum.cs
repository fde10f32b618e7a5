namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric flow storage device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricFlowStorageDeviceTypeEnum
    {
        BATTERY, CAPACITOR, CAPACITORBANK, COMPENSATOR, HARMONICFILTER, INDUCTOR, INDUCTORBANK, RECHARGER, UPS, USERDEFINED, NOTDEFINED
    }
}
