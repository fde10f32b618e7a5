namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Earthworks cut kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEarthworksCutTypeEnum
    {
        BASE_EXCAVATION, CUT, DREDGING, EXCAVATION, OVEREXCAVATION, PAVEMENTMILLING, STEPEXCAVATION, TOPSOILREMOVAL, TRENCH, USERDEFINED, NOTDEFINED
    }
}
