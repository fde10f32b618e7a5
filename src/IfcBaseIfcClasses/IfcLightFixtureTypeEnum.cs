namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Light fixture kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcLightFixtureTypeEnum
    {
        DIRECTIONSOURCE, POINTSOURCE, SECURITYLIGHTING, USERDEFINED, NOTDEFINED
    }
}
