namespace Torvoza.Galtenix.Settings.Model
{
    public static class StringExtensions
    {
        /// <summary>The text with its first letter in upper case, e.g. "name" gives "Name" (a column's default label).</summary>
        public static string ToUpperFirstLetter(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}
