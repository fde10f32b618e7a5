using System.Text;

namespace Infrastructure.Extensions
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Appends the text of a LANG key in the current language.
        /// </summary>
        public static StringBuilder AppendLang(this StringBuilder builder, string langKey)
        {
            return builder.Append(Languages.Language.GetLang(langKey));
        }
    }
}
