namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Tendon kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTendonTypeEnum
    {
        BAR, COATED, STRAND, WIRE, USERDEFINED, NOTDEFINED
    }
}
