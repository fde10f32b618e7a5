namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Protective device tripping unit kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProtectiveDeviceTrippingUnitTypeEnum
    {
        ELECTROMAGNETIC, ELECTRONIC, RESIDUALCURRENT, THERMAL, USERDEFINED, NOTDEFINED
    }
}
