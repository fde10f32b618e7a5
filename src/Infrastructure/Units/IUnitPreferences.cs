namespace Infrastructure.Units
{
    /// <summary>
    /// The user's chosen units for areas and lengths, read when an attribute has no unit of its own.
    /// </summary>
    public interface IUnitPreferences
    {
        UnitTypes GetCurrentAreaUnitType();
        UnitTypes GetCurrentLengthUnitType();
    }
}
