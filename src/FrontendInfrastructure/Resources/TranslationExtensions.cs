using Languages;
using Reports.Contracts;

namespace Frontend.Infrastructure.Resources
{
    /// <summary>
    /// Texts that hold either a LANG constant or the words themselves (e.g. the labels of a report
    /// definition): a constant gives its translation, any other text is kept as it is.
    /// </summary>
    public static class TranslationExtensions
    {
        public static string TranslateOrGetValue(this string value)
        {
            Language.TryGetLang(value, out var text);
            return text;
        }

        public static string TranslateOrGetValue(this LanguageStringDto value)
        {
            return ((string)value).TranslateOrGetValue();
        }
    }
}
