namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Waste terminal kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWasteTerminalTypeEnum
    {
        FLOORTRAP, FLOORWASTE, GULLYSUMP, GULLYTRAP, ROOFDRAIN, WASTEDISPOSALUNIT, WASTETRAP, CLEANINGPOINT, CONNECTION, GULLY, INSPECTIONPIT, RODDING, ROOFFLASHING, TRAP, USERDEFINED, NOTDEFINED
    }
}
