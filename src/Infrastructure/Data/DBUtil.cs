using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Infrastructure.Data
{
    /// <summary>
    /// Helpers for values read from and sent to the database: field values (NULL as the type's
    /// empty value), parameter checks, positional queries and the command text for logs.
    /// </summary>
    public static class DBUtil
    {
        // A parameter's name: an identifier, or a number, as the legacy queries number theirs :1, :2, ...
        private const string ParameterName = @"[A-Za-z_][A-Za-z0-9_]*|[0-9]+(?![A-Za-z0-9_])";

        private static readonly Regex ParameterNamePattern = new Regex("^[:@]?(?:" + ParameterName + ")$", RegexOptions.Compiled);

        // A placeholder :name or @name, but not the second colon of a ::type cast.
        private static readonly Regex PlaceholderPattern = new Regex(@"(?<![:\w])[:@](" + ParameterName + ")", RegexOptions.Compiled);

        private static bool IsNull(object value) => value == null || value == DBNull.Value;

        public static int ToInt(object value)
        {
            if (IsNull(value) || value is string text && string.IsNullOrWhiteSpace(text))
                return 0;
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object value)
        {
            if (IsNull(value) || value is string text && string.IsNullOrWhiteSpace(text))
                return 0d;
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(object value)
        {
            if (IsNull(value) || value is string text && string.IsNullOrWhiteSpace(text))
                return 0m;
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NULL is false; a number is true when not zero; a text is true for "t", "true", "y",
        /// "yes" or "1" (PostgreSQL's and the old tables' spellings), in any case.
        /// </summary>
        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return false;
                case bool flag:
                    return flag;
                case string text:
                    switch (text.Trim().ToLowerInvariant())
                    {
                        case "t":
                        case "true":
                        case "y":
                        case "yes":
                        case "1":
                            return true;
                        default:
                            return false;
                    }
                default:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0m;
            }
        }

        /// <summary>NULL is DateTime.MinValue.</summary>
        public static DateTime ToDateTime(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return DateTime.MinValue;
                case DateTime dateTime:
                    return dateTime;
                case DateTimeOffset offset:
                    return offset.LocalDateTime;
                case DateOnly date:
                    return date.ToDateTime(TimeOnly.MinValue);
                default:
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>NULL is null.</summary>
        public static byte[] ToBinary(object value)
        {
            return IsNull(value) ? null : (byte[])value;
        }

        /// <summary>NULL is the empty text; other values are their invariant text.</summary>
        public static string FromDbString(object value)
        {
            return IsNull(value) ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Throws an ArgumentException for a parameter the command cannot take: a name that is neither an
        /// identifier nor a number (an optional leading : or @ aside), or a value of a type the database cannot
        /// bind (an enum, or an object that is neither a plain value, a list of them nor an Npgsql type).
        /// </summary>
        public static void ThrowIfInvalidParam(string name, object value)
        {
            if (name == null || !ParameterNamePattern.IsMatch(name))
                throw new ArgumentException($"Invalid SQL parameter name '{name}'.", nameof(name));

            if (!IsBindable(value))
                throw new ArgumentException($"SQL parameter '{name}' has a value of type {value.GetType()} that cannot be sent to the database.", nameof(value));
        }

        private static bool IsBindable(object value)
        {
            if (IsNull(value))
                return true;

            var type = value.GetType();
            if (type.IsEnum)
                return false;
            if (type.IsPrimitive || value is string || value is decimal || value is DateTime || value is DateTimeOffset
                || value is DateOnly || value is TimeOnly || value is TimeSpan || value is Guid || value is byte[])
            {
                return true;
            }

            if (value is IEnumerable sequence)
                return sequence.Cast<object>().All(IsBindable);

            // Npgsql's own value types (points, ranges, intervals) bind as they are.
            return type.Namespace != null && type.Namespace.StartsWith("NpgsqlTypes", StringComparison.Ordinal);
        }

        /// <summary>
        /// Turns each ? placeholder outside quoted text into a named parameter (:p1, :p2, … in order)
        /// holding the positional value at the same place.
        /// </summary>
        public static (string, IParamDictionary) TranslateQuery(string query, params object[] queryParams)
        {
            var values = queryParams ?? Array.Empty<object>();
            var parameters = new ParamDictionary();
            if (query == null)
                return (null, parameters);

            var builder = new StringBuilder(query.Length + values.Length * 3);
            var index = 0;
            var inQuote = false;
            foreach (var c in query)
            {
                if (c == '\'')
                    inQuote = !inQuote;

                if (c == '?' && !inQuote)
                {
                    if (index >= values.Length)
                        throw new ArgumentException($"The query has more placeholders than the {values.Length} values given: {query}", nameof(queryParams));

                    index++;
                    var name = "p" + index.ToString(CultureInfo.InvariantCulture);
                    builder.Append(':').Append(name);
                    parameters.Add(name, values[index - 1]);
                }
                else
                {
                    builder.Append(c);
                }
            }

            return (builder.ToString(), parameters);
        }

        /// <summary>The command's text with its parameter values written in, for logs.</summary>
        public static string GetCommandText(DbCommand command)
        {
            return command == null ? null : GetCommandText(command.CommandText, command.Parameters);
        }

        /// <summary>The text with each :name or @name of a parameter replaced by its value as an SQL literal, for logs.</summary>
        public static string GetCommandText(string commandText, DbParameterCollection parameters)
        {
            if (commandText == null || parameters == null || parameters.Count == 0)
                return commandText;

            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DbParameter parameter in parameters)
            {
                values[parameter.ParameterName.TrimStart(':', '@')] = parameter.Value;
            }

            return PlaceholderPattern.Replace(
                commandText,
                match => values.TryGetValue(match.Groups[1].Value, out var value) ? ToLiteral(value) : match.Value);
        }

        private static string ToLiteral(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case bool flag:
                    return flag ? "TRUE" : "FALSE";
                case DateTime dateTime:
                    return "'" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
                case byte[] bytes:
                    return "'\\x" + Convert.ToHexString(bytes) + "'";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case IEnumerable sequence:
                    return "ARRAY[" + string.Join(",", sequence.Cast<object>().Select(ToLiteral)) + "]";
                default:
                    return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
