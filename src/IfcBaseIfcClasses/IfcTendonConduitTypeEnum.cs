namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Tendon conduit kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTendonConduitTypeEnum
    {
        COUPLER, DIABOLO, DUCT, GROUTING_DUCT, TRUMPET, USERDEFINED, NOTDEFINED
    }
}
