namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Geotechnical stratum kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcGeotechnicalStratumTypeEnum
    {
        SOLID, VOID, WATER, USERDEFINED, NOTDEFINED
    }
}
