/*
 * Converts Archicad locales into culture codes such as "de-AT" using a fixed lookup table. Convert
 * falls back to "en" for a locale without an entry, and LanguageCodes exposes every code in the
 * table.
 */
using System;
using System.Collections.Generic;

namespace ArchicadPluginInstaller.Localization
{
	
	public static class ArchicadLocaleToCultureInfoCode
	{
		/// <summary>
		/// Gets script language code from Archicad locale.
		/// </summary>
		/// <param name="langCode">
		/// See:
		/// https://developer.apple.com/library/content/documentation/MacOSX/Conceptual/BPInternational/LanguageandLocaleIDs/LanguageandLocaleIDs.html#//apple_ref/doc/uid/10000171i-CH15-SW7
		/// </param>
		/// <returns>See: https://msdn.microsoft.com/en-us/library/ee825488(v=cs.20).aspx</returns>
		public static string Convert(Locale langCode)
		{
			// All 27 Locale members are mapped, so this fallback is reached only by an integer
			// outside 0–26 cast to Locale. It returns the same "en" as the INT entry.
			if (!locales.ContainsKey(langCode)) {
				return "en";
			}
			return locales[langCode];
		}

		/// <summary>
		/// Gets list of all Archicad locales. Points to MS RC script language.
		/// </summary>
		public static IEnumerable<string> LanguageCodes => locales.Values;

		/// <summary>
		/// INT uses the neutral code "en" rather than a regional one, so LanguageCodes holds "en"
		/// alongside "en-AU", "en-NZ" and "en-US".
		/// </summary>
		private static Dictionary<Locale, string> locales = new Dictionary<Locale, string>() {
			{ Locale.AUS, "en-AU" },
			{ Locale.AUT, "de-AT" },
			{ Locale.BRA, "pt-BR" },
			{ Locale.CHE, "de-CH" },
			{ Locale.CHI, "zh-CN" },
			{ Locale.CZE, "cs-CZ" },
			{ Locale.DEN, "da-DK" },
			{ Locale.FIN, "fi-FI" },
			{ Locale.FRA, "fr-FR" },
			{ Locale.GER, "de-DE" },
			{ Locale.GRE, "el-GR" },
			{ Locale.HUN, "hu-HU" },
			{ Locale.INT, "en" },
			{ Locale.ITA, "it-IT" },
			{ Locale.JPN, "ja-JP" },
			{ Locale.KOR, "ko-KR" },
			{ Locale.NED, "nl-NL" },
			{ Locale.NOR, "nn-NO" },
			{ Locale.NZE, "en-NZ" },
			{ Locale.POL, "pl-PL" },
			{ Locale.POR, "pt-PT" },
			{ Locale.RUS, "ru-RU" },
			{ Locale.SPA, "es-ES" },
			{ Locale.SWE, "sv-SE" },
			{ Locale.TAI, "zh-TW" },
			{ Locale.TUR, "tr-TR" },
			{ Locale.USA, "en-US" }
		};
	}
}
