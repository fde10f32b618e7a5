using Infrastructure.Units;

namespace Frontend.Integration.Units;

/// <summary>
/// The units the client asks for when an attribute names none of its own. The program keeps no
/// choice of units per user (UnitTypes names no unit but None), so areas and lengths are asked
/// for as stored.
/// </summary>
public class UnitPreferences : IUnitPreferences
{
    public UnitTypes GetCurrentAreaUnitType() => UnitTypes.None;

    public UnitTypes GetCurrentLengthUnitType() => UnitTypes.None;
}
