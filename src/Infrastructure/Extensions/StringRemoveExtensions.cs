using System;

namespace Infrastructure.Extensions
{
    public static class StringRemoveExtensions
    {
        /// <summary>
        /// The string without the first occurrence of <paramref name="part"/>; the string itself when
        /// it does not contain it.
        /// </summary>
        public static string RemoveFirst(this string value, string part)
        {
            var index = value.IndexOf(part, StringComparison.Ordinal);
            return index < 0 ? value : value.Remove(index, part.Length);
        }
    }
}
