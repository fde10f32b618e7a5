using System;
using System.Windows.Markup;

namespace Languages
{
    /// <summary>The text of a language key in XAML: <c>{languages:Lang LANG_...}</c>.</summary>
    public sealed class LangExtension : MarkupExtension
    {
        public LangExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider) => Language.GetLang(Key);
    }
}
