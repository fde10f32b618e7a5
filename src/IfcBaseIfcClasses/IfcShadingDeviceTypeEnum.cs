namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Shading device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcShadingDeviceTypeEnum
    {
        AWNING, JALOUSIE, SHUTTER, USERDEFINED, NOTDEFINED
    }
}
