namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Railing kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRailingTypeEnum
    {
        BALUSTRADE, FENCE, GUARDRAIL, HANDRAIL, USERDEFINED, NOTDEFINED
    }
}
