namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Mooring device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMooringDeviceTypeEnum
    {
        BOLLARD, LINETENSIONER, MAGNETICDEVICE, MOORINGHOOKS, VACUUMDEVICE, USERDEFINED, NOTDEFINED
    }
}
