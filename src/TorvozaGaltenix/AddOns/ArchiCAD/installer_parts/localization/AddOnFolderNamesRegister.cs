/*
 * Holds one fixed add-on folder name for each Locale. Its constructor is private, so it is reached
 * only through Instance, which creates it on first use. GetAddOnFolderPathImpl asks it for one
 * name when the locale is known, and for all names otherwise.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Extensions;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization
{
    public class AddOnFolderNamesRegister: ICanResolveAddOnFolderName
    {
        private static AddOnFolderNamesRegister instance;

        private readonly Dictionary<Locale, string> names = new Dictionary<Locale, string>
        {
            // Add-Ons
            { Locale.AUS, "Add-Ons" }, { Locale.AUT, "Add-Ons" }, { Locale.BRA, "Extensões" }, { Locale.CHE, "Add-Ons" }, { Locale.CHI, "Add-Ons" }, { Locale.CZE, "Doplnky ArchiCADu" }, { Locale.DEN, "Add-Ons"}, { Locale.FIN, "ArchiCAD-laajennukset" }, { Locale.FRA, "Extensions" }, { Locale.GER, "Add-Ons" }, { Locale.GRE, "Add-Ons" }, { Locale.HUN, "Kiegészítök" }, { Locale.INT, "Add-Ons" }, { Locale.ITA, "Add-Ons"}, { Locale.JPN, "Add-Ons" }, { Locale.KOR, "애드온" }, { Locale.NED, "Add-Ons" }, { Locale.NOR, "Add-Ons" }, { Locale.NZE, "Add-Ons" }, { Locale.POL, "Dodatki" }, { Locale.POR, "Extensões" }, { Locale.RUS, "Расширения ArchiCAD" }, { Locale.SPA, "Extensiones ArchiCAD" }, { Locale.SWE, "Add-Ons" }, { Locale.TAI, "Add-Ons" }, { Locale.TUR, "Add-On'lar"}, { Locale.USA, "Add-Ons" }
        };
        
        private AddOnFolderNamesRegister()
        { }

        public static AddOnFolderNamesRegister Instance => instance ?? (instance = new AddOnFolderNamesRegister());

        /// <summary>
        /// Duplicates are dropped, so many locales sharing a name add that name to the candidate
        /// list only once.
        /// </summary>
        public IEnumerable<string> AllPossibleNames => names.Values.DistinctByOrEmpty(x => x);

        /// <summary>
        /// Every named Locale member has an entry, so the exception is reached only for a value
        /// outside those members, such as an integer cast to Locale.
        /// </summary>
        public string GetNameFor(Locale locale) 
        {
            if (!names.ContainsKey(locale))
            {
                throw new InvalidOperationException(@"The ""Add-On"" folder should be defined for all localizations.");
            }

            return names[locale];
        }
    }
}
