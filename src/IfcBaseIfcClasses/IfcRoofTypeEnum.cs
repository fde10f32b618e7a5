namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Roof kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcRoofTypeEnum
    {
        BARREL_ROOF, BUTTERFLY_ROOF, DOME_ROOF, FLAT_ROOF, FREEFORM, GABLE_ROOF, GAMBREL_ROOF, HIPPED_GABLE_ROOF, HIP_ROOF, MANSARD_ROOF, PAVILION_ROOF, RAINBOW_ROOF, SHED_ROOF, USERDEFINED, NOTDEFINED
    }
}
