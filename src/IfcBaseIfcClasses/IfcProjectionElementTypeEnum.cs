namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Projection element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcProjectionElementTypeEnum
    {
        BLISTER, DEVIATOR, USERDEFINED, NOTDEFINED
    }
}
