/*
 * Maps each Archicad locale to the localized name of its Add-On folder. GetNameFor looks the
 * locale up in a fixed table and throws if no entry exists. AllPossibleNames passes the table's
 * values through DistinctByOrEmpty, keyed on the name itself, so many locales share the single
 * "Add-Ons" spelling.
 */
using System.Collections.Generic;
using Infrastructure.Extensions;

namespace ArchicadPluginInstaller.Localization
{
	public sealed class AddOnFolderNamesResolverRegister : IAddOnFolderNameResolver
	{
		/// <inheritdoc />
		public IEnumerable<string> AllPossibleNames => names.Values.DistinctByOrEmpty(x => x);

		/// <inheritdoc />
		public string GetNameFor(Locale locale)
		{
			// Every Locale member has an entry, so this throws only for an integer outside 0–26
			// cast to Locale. Unlike the culture-code mapping, there is no fallback.
			if (!names.ContainsKey(locale)) {
				throw new System.InvalidOperationException("The \"Add-On\" folder should be defined for all localizations.");
			}
			return names[locale];
		}

		/// <summary>
		/// Predefined Add-Ons names for each <see cref="Locale"/>.
		/// </summary>
		private readonly Dictionary<Locale, string> names = new Dictionary<Locale, string>() {
			{ Locale.AUS, "Add-Ons" },
			{ Locale.AUT, "Add-Ons" },
			{ Locale.BRA, "Extensões" },
			{ Locale.CHE, "Add-Ons" },
			{ Locale.CHI, "Add-Ons" },
			{ Locale.CZE, "Doplnky ArchiCADu" },
			{ Locale.DEN, "Add-Ons" },
			{ Locale.FIN, "ArchiCAD-laajennukset" },
			{ Locale.FRA, "Extensions" },
			{ Locale.GER, "Add-Ons" },
			{ Locale.GRE, "Add-Ons" },
			{ Locale.HUN, "Kiegészítök" },
			{ Locale.INT, "Add-Ons" },
			{ Locale.ITA, "Add-Ons" },
			{ Locale.JPN, "Add-Ons" },
			{ Locale.KOR, "애드온" },
			{ Locale.NED, "Add-Ons" },
			{ Locale.NOR, "Add-Ons" },
			{ Locale.NZE, "Add-Ons" },
			{ Locale.POL, "Dodatki" },
			{ Locale.POR, "Extensões" },
			{ Locale.RUS, "Расширения ArchiCAD" },
			{ Locale.SPA, "Extensiones ArchiCAD" },
			{ Locale.SWE, "Add-Ons" },
			{ Locale.TAI, "Add-Ons" },
			{ Locale.TUR, "Add-On'lar" },
			{ Locale.USA, "Add-Ons" }
		};
	}
}
