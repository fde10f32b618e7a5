namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Earthworks fill kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEarthworksFillTypeEnum
    {
        BACKFILL, COUNTERWEIGHT, EMBANKMENT, SLOPEFILL, SUBGRADE, SUBGRADEBED, TRANSITIONSECTION, USERDEFINED, NOTDEFINED
    }
}
