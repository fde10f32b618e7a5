using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Infrastructure.Extensions
{
    /// <summary>
    /// String helpers written as extension calls.
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        /// <summary>The extension of a file name or path without its leading dot ("pdf" for "a.pdf"; empty without one).</summary>
        public static string GetExtensionWithoutPunctuation(this string path) => System.IO.Path.GetExtension(path)?.TrimStart('.');

        public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

        /// <summary>An address with a relative part appended, joined by exactly one slash.</summary>
        public static string UrlCombine(this string baseUrl, string relative) => (baseUrl ?? string.Empty).TrimEnd('/') + "/" + (relative ?? string.Empty).TrimStart('/');

        /// <summary>
        /// A text that is a web or file address comes back with its characters escaped as an
        /// address needs them (e.g. a space as %20); any other text comes back as it is.
        /// </summary>
        public static string UrlEncodeIfValidUri(this string value)
        {
            if (Uri.TryCreate(value, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFile))
            {
                return uri.AbsoluteUri;
            }

            return value;
        }

        /// <summary>
        /// A format that is null or gives no text.
        /// </summary>
        public static bool IsNullOrEmpty(this FormattableString value) => value == null || string.IsNullOrEmpty(value.Format);

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>Lower case by the invariant culture, for identifiers and keys.</summary>
        public static string ToLowerOrdinal(this string value) => value?.ToLowerInvariant();

        /// <summary>Lower case by the current culture, for texts shown to the user.</summary>
        public static string CultureToLower(this string value) => value?.ToLower(CultureInfo.CurrentCulture);

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static string ConcatWith(this string value, string other) => string.Concat(value, other);

        /// <summary>
        /// Cuts the text to at most maxLength characters; when cut, the suffix takes the last
        /// characters of that length. A maxLength below the suffix length keeps only the suffix.
        /// </summary>
        public static string Truncate(this string value, int maxLength, string suffix = "")
        {
            if (value == null)
                return null;

            suffix ??= string.Empty;
            if (value.Length <= Math.Max(0, maxLength))
                return value;

            var keep = Math.Max(0, maxLength - suffix.Length);
            return value.Substring(0, keep) + suffix;
        }

        /// <summary>The texts that are not null or empty, joined with the separator.</summary>
        public static string JoinNoEmpty(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values.Where(v => !string.IsNullOrEmpty(v)));
        }

        /// <summary>Ordinal comparison, for identifiers and keys.</summary>
        public static bool TechnicalEquals(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.Ordinal);
        }

        /// <summary>Ordinal comparison, e.g. of user names.</summary>
        public static bool OrdinalEquals(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.Ordinal);
        }

        /// <summary>Comparison under the current culture, for texts shown to the user.</summary>
        public static bool CultureEquals(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.CurrentCulture);
        }

        /// <summary>
        /// A fixed text as a label format: nothing in it is formatted or translated.
        /// </summary>
        public static FormattableString NonTranslated(this string value)
        {
            return FormattableStringFactory.Create("{0}", value ?? string.Empty);
        }

        /// <summary>
        /// The text as a label format, or an empty format for null.
        /// </summary>
        public static FormattableString ToFormattableOrEmpty(this string value)
        {
            return FormattableStringFactory.Create("{0}", value ?? string.Empty);
        }

        /// <summary>The text repeated count times ("0".RepeatString(3) gives "000"); empty for 0 or less.</summary>
        public static string RepeatString(this string value, int count)
        {
            return count <= 0 || string.IsNullOrEmpty(value) ? string.Empty : new System.Text.StringBuilder(value.Length * count).Insert(0, value, count).ToString();
        }

        /// <summary>
        /// The text without any line breaks (\r and \n removed), for a field that holds one line.
        /// </summary>
        public static string RemoveNewlines(this string value)
        {
            return value?.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        /// <summary>
        /// The text without one line break (\r\n or \n) at its end, as a builder's last AppendLine leaves it.
        /// </summary>
        public static string RemoveLastNewline(this string value)
        {
            if (value == null)
                return null;
            if (value.EndsWith("\r\n", StringComparison.Ordinal))
                return value.Substring(0, value.Length - 2);
            if (value.EndsWith("\n", StringComparison.Ordinal))
                return value.Substring(0, value.Length - 1);
            return value;
        }

        /// <summary>
        /// Each run of white space (line breaks included) replaced by the replacement, so the text
        /// stays on one line.
        /// </summary>
        public static string ReplaceWhiteSpace(this string value, string replacement)
        {
            return value == null ? null : Regex.Replace(value, @"\s+", replacement ?? string.Empty);
        }

        private static class FormattableStringFactory
        {
            public static FormattableString Create(string format, params object[] arguments)
                => System.Runtime.CompilerServices.FormattableStringFactory.Create(format, arguments);
        }
    }
}
