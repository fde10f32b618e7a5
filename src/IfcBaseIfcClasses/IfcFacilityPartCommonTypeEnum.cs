namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Facility part common kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFacilityPartCommonTypeEnum
    {
        ABOVEGROUND, BELOWGROUND, JUNCTION, LEVELCROSSING, SEGMENT, SUBSTRUCTURE, SUPERSTRUCTURE, TERMINAL, USERDEFINED, NOTDEFINED
    }
}
