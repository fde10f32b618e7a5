namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Duct segment kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDuctSegmentTypeEnum
    {
        FLEXIBLESEGMENT, RIGIDSEGMENT, USERDEFINED, NOTDEFINED
    }
}
