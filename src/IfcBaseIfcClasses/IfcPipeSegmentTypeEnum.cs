namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Pipe segment kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPipeSegmentTypeEnum
    {
        CULVERT, FLEXIBLESEGMENT, GUTTER, RIGIDSEGMENT, SPOOL, USERDEFINED, NOTDEFINED
    }
}
