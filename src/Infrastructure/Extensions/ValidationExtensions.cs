using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Extensions
{
    /// <summary>
    /// Argument checks written as extension calls: <c>value.ThrowIfNull(nameof(value))</c>.
    /// Each returns the checked value so it can be assigned in one line.
    /// </summary>
    public static class ValidationExtensions
    {
        public static T ThrowIfNull<T>(this T value, string parameterName = null)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);

            return value;
        }

        public static string ThrowIfNullOrEmpty(this string value, string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
            if (value.Length == 0)
                throw new ArgumentException("Value must not be empty.", parameterName);

            return value;
        }

        /// <summary>
        /// A null or empty sequence is refused.
        /// </summary>
        public static IEnumerable<T> ThrowIfNullOrEmpty<T>(this IEnumerable<T> values, string parameterName)
        {
            if (values == null)
                throw new ArgumentNullException(parameterName);
            if (!values.Any())
                throw new ArgumentException("Value must not be empty.", parameterName);

            return values;
        }

        public static string ThrowIfNullOrWhiteSpace(this string value, string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException("Value must not be empty or white space.", parameterName);

            return value;
        }

        public static IEnumerable<T> ThrowIfNotDistinct<T>(this IEnumerable<T> values, string parameterName)
        {
            values.ThrowIfNull(parameterName);

            var list = values as IList<T> ?? values.ToList();
            if (list.Distinct().Count() != list.Count)
                throw new ArgumentException("Values must be distinct.", parameterName);

            return list;
        }
    }
}
