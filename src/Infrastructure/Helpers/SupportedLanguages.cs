using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// The program's languages by the short ids it names them with (as the legacy layer's language
    /// table does: "no" Norwegian, "sv" Swedish, "dk" Danish, ...). A culture of another language
    /// falls back to English.
    /// </summary>
    public static class SupportedLanguages
    {
        private const string Fallback = "en";

        private static readonly Dictionary<string, string> IdsByLanguage = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "nb", "no" },
            { "nn", "no" },
            { "no", "no" },
            { "sv", "sv" },
            { "da", "dk" },
            { "en", "en" },
            { "nl", "nl" },
            { "de", "de" },
            { "fi", "fi" },
            { "fr", "fr" },
            { "es", "es" },
        };

        /// <summary>
        /// The id of the program's language for that culture, as the sign-in server takes it.
        /// </summary>
        public static string GetLanguageForOidc(CultureInfo culture)
        {
            return culture != null && IdsByLanguage.TryGetValue(culture.TwoLetterISOLanguageName, out var id) ? id : Fallback;
        }
    }
}
