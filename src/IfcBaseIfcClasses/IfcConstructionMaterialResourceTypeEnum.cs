namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Construction material resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcConstructionMaterialResourceTypeEnum
    {
        AGGREGATES, CONCRETE, DRYWALL, FUEL, GYPSUM, MASONRY, METAL, PLASTIC, WOOD, USERDEFINED, NOTDEFINED
    }
}
