namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Rail kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRailTypeEnum
    {
        BLADE, CHECKRAIL, GUARDRAIL, RACKRAIL, RAIL, STOCKRAIL, USERDEFINED, NOTDEFINED
    }
}
