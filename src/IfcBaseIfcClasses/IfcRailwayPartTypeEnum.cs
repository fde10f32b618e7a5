namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Railway part kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRailwayPartTypeEnum
    {
        ABOVETRACK, DILATIONTRACK, LINESIDE, LINESIDEPART, PLAINTRACK, SUBSTRUCTURE, TRACK, TRACKPART, TURNOUTTRACK, USERDEFINED, NOTDEFINED
    }
}
