namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Protective device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProtectiveDeviceTypeEnum
    {
        ANTI_ARCING_DEVICE, CIRCUITBREAKER, EARTHINGSWITCH, EARTHLEAKAGECIRCUITBREAKER, FUSEDISCONNECTOR, RESIDUALCURRENTCIRCUITBREAKER, RESIDUALCURRENTSWITCH, SPARKGAP, VARISTOR, VOLTAGELIMITER, USERDEFINED, NOTDEFINED
    }
}
