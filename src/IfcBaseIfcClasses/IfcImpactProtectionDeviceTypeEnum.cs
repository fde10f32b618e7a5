namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Impact protection device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcImpactProtectionDeviceTypeEnum
    {
        BUMPER, CRASHCUSHION, DAMPINGSYSTEM, FENDER, USERDEFINED, NOTDEFINED
    }
}
