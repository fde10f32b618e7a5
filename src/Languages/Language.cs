using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Languages
{
    /// <summary>
    /// The program's texts: a language key (LANG_...) is looked up through the loader for the
    /// culture of <see cref="CultureProvider"/>; a key with no text stands for itself.
    /// </summary>
    public static class Language
    {
        public static ICultureProvider CultureProvider { get; } = new CurrentUICultureProvider();

        private static readonly ILanguageLoader Loader = CreateLoader();

        public static FormattableString Empty { get; } = FormattableStringFactory.Create(string.Empty);

        /// <summary>Texts the views bind to (<c>{x:Static Language.CurrentLanguage}</c>).</summary>
        public static CurrentLanguageTexts CurrentLanguage { get; } = new CurrentLanguageTexts();

        private static ILanguageLoader CreateLoader()
        {
            var loader = new ResourceLanguageLoader();
            loader.SetCultureProvider(CultureProvider);
            return loader;
        }

        /// <summary>
        /// The text of the key; with arguments, the text is a format string ({0}, {1}, ...).
        /// </summary>
        public static string GetLang(string cLangID, params object[] args)
        {
            TryGetLang(cLangID, out var text);
            if (args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(CultureProvider.GetCulture(), text, args);
        }

        /// <summary>
        /// True when the key has a text; otherwise false, and the translation is the key.
        /// </summary>
        public static bool TryGetLang(string cLangID, out string translation)
        {
            if (string.IsNullOrEmpty(cLangID))
            {
                translation = cLangID;
                return false;
            }

            if (Loader.TryLoad(cLangID, out var text) && text != null)
            {
                translation = text;
                return true;
            }

            translation = cLangID;
            return false;
        }

        /// <summary>
        /// The text as a label format (the attribute definitions keep their labels as formats).
        /// </summary>
        public static FormattableString Get(string cLangID)
        {
            var text = GetLang(cLangID) ?? string.Empty;
            return FormattableStringFactory.Create(text.Replace("{", "{{").Replace("}", "}}"));
        }

        /// <summary>
        /// The text as a sentence for a message: it ends with a punctuation mark.
        /// </summary>
        public static string GetLangWithPunctuation(string cLangID, params object[] args)
        {
            var text = GetLang(cLangID, args);
            if (string.IsNullOrEmpty(text) || ".!?:".IndexOf(text[text.Length - 1]) >= 0)
            {
                return text;
            }

            return text + ".";
        }

        /// <summary>The texts of the current language that views bind to.</summary>
        public sealed class CurrentLanguageTexts
        {
            public string SearchString => GetLang("LANG_SEARCH");
        }

        /// <summary>
        /// Language keys named in code.
        /// </summary>
        public static class Token
        {
            public const string LANG_BIMPLUS_FAILED_CONNECT_TO_PROJECT = nameof(LANG_BIMPLUS_FAILED_CONNECT_TO_PROJECT);
            public const string LANG_BIMPLUS_SYNC = nameof(LANG_BIMPLUS_SYNC);
            public const string LANG_EDIT_CONFIGURATIONS = nameof(LANG_EDIT_CONFIGURATIONS);
            public const string LANG_LOGIN_TO_BIMPLUS = nameof(LANG_LOGIN_TO_BIMPLUS);
            public const string LANG_WARNING_CAPSLOCK = nameof(LANG_WARNING_CAPSLOCK);
        }
    }
}
