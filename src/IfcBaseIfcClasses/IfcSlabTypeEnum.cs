namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Slab kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSlabTypeEnum
    {
        APPROACH_SLAB, BASESLAB, FLOOR, LANDING, PAVING, ROOF, SIDEWALK, TRACKSLAB, WEARING, USERDEFINED, NOTDEFINED
    }
}
