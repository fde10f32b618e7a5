namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Tube bundle kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTubeBundleTypeEnum
    {
        FINNED, USERDEFINED, NOTDEFINED
    }
}
