namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Medical device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMedicalDeviceTypeEnum
    {
        AIRSTATION, FEEDAIRUNIT, OXYGENGENERATOR, OXYGENPLANT, VACUUMSTATION, USERDEFINED, NOTDEFINED
    }
}
