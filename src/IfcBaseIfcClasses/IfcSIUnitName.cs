namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcSIUnitName
    {
        AMPERE, BECQUEREL, CANDELA, COULOMB, CUBIC_METRE, DEGREE_CELSIUS, FARAD, GRAM, GRAY, HENRY, HERTZ, JOULE, KELVIN, LUMEN, LUX, METRE, MOLE, NEWTON, OHM, PASCAL, RADIAN, SECOND, SIEMENS, SIEVERT, SQUARE_METRE, STERADIAN, TESLA, VOLT, WATT, WEBER
    }
}
