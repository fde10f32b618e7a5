namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Tendon anchor kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTendonAnchorTypeEnum
    {
        COUPLER, FIXED_END, TENSIONING_END, USERDEFINED, NOTDEFINED
    }
}
