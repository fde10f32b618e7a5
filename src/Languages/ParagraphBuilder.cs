using System.Text;

namespace Languages
{
    /// <summary>
    /// Builds a message text from LANG keys (in the current language), line breaks and text given
    /// as it is.
    /// </summary>
    public sealed class ParagraphBuilder
    {
        private readonly StringBuilder text = new StringBuilder();

        /// <summary>Appends the text of a LANG key, its placeholders filled from <paramref name="args"/>.</summary>
        public ParagraphBuilder Append(string langKey, params object[] args)
        {
            text.Append(Language.GetLang(langKey, args));
            return this;
        }

        public ParagraphBuilder AppendText(object value)
        {
            text.Append(value);
            return this;
        }

        public ParagraphBuilder AppendNewLine()
        {
            text.AppendLine();
            return this;
        }

        public override string ToString() => text.ToString();
    }
}
