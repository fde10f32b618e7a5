namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Crew resource kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCrewResourceTypeEnum
    {
        OFFICE, SITE, USERDEFINED, NOTDEFINED
    }
}
