namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Labor resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcLaborResourceTypeEnum
    {
        ADMINISTRATION, CARPENTRY, CLEANING, CONCRETE, DRYWALL, ELECTRIC, FINISHING, FLOORING, GENERAL, HVAC, LANDSCAPING, MASONRY, PAINTING, PAVING, PLUMBING, ROOFING, SITEGRADING, STEELWORK, SURVEYING, USERDEFINED, NOTDEFINED
    }
}
