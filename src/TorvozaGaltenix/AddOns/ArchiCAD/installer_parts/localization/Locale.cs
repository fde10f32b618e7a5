/*
 * Locale codes that AddOnFolderNamesRegister maps to folder names and that
 * GetLocaleFromRegistryImpl parses, ignoring case, from the registry's language value.
 */
namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization
{
    public enum Locale
    {
        AUS,
        AUT,
        BRA,
        CHE,
        CHI,
        CZE,
        DEN,
        FIN,
        FRA,
        GER,
        GRE,
        HUN,
        INT,
        ITA,
        JPN,
        KOR,
        NED,
        NOR,
        NZE,
        POL,
        POR,
        RUS,
        SPA,
        SWE,
        TAI,
        TUR,
        USA
    }
}
