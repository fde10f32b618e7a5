namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Geographic element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcGeographicElementTypeEnum
    {
        SOIL_BORING_POINT, TERRAIN, VEGETATION, USERDEFINED, NOTDEFINED
    }
}
