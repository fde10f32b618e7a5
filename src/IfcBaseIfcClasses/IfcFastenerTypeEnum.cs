namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Fastener kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFastenerTypeEnum
    {
        GLUE, MORTAR, WELD, USERDEFINED, NOTDEFINED
    }
}
