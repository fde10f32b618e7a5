namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Covering kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCoveringTypeEnum
    {
        CEILING, CLADDING, COPING, FLOORING, INSULATION, MEMBRANE, MOLDING, ROOFING, SKIRTINGBOARD, SLEEVING, TOPPING, WRAPPING, TILING, USERDEFINED, NOTDEFINED
    }
}
