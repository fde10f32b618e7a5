namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Solar device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSolarDeviceTypeEnum
    {
        SOLARCOLLECTOR, SOLARPANEL, USERDEFINED, NOTDEFINED
    }
}
