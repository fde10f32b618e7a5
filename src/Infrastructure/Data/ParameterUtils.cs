using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.Data
{
    /// <summary>
    /// Turns attribute values into the parameters of ORM statements: a name the SQL refers to as
    /// <c>:name</c>, and the value as the database takes it.
    /// </summary>
    public static class ParameterUtils
    {
        private static long counter;

        /// <summary>
        /// A parameter for the value with a new unique name made from the attribute's select name.
        /// </summary>
        public static KeyValuePair<string, object> GetSqlParameter(object value, DbAttributeDefinition definition)
        {
            var name = ToParameterName(definition.SelectAs) + "_" + Interlocked.Increment(ref counter);
            return GetSqlParameter(value, definition, name);
        }

        /// <summary>
        /// A parameter for the value under the given name (made a valid parameter name).
        /// </summary>
        public static KeyValuePair<string, object> GetSqlParameter(object value, DbAttributeDefinition definition, string parameterName)
        {
            return new KeyValuePair<string, object>(ToParameterName(parameterName), ToDbValue(value, definition));
        }

        /// <summary>
        /// A new unique parameter name, for values that belong to no attribute.
        /// </summary>
        public static string NewParameterName(string prefix = "p")
        {
            return ToParameterName(prefix) + "_" + Interlocked.Increment(ref counter);
        }

        /// <summary>
        /// The value as the database takes it: a related item becomes its key, an enum its number,
        /// an empty text NULL when the attribute replaces empty values, and a number stored as
        /// text its invariant text.
        /// </summary>
        public static object ToDbValue(object value, DbAttributeDefinition definition)
        {
            if (value == null || value == DBNull.Value)
                return null;

            if (value is DbParametricItem item)
                value = KeyValueOf(item);

            if (value is Enum)
                value = Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);

            if (definition is DbValueAttributeDefinition valueDefinition && valueDefinition.ReplaceEmptyWithNull
                && value is string text && text.Length == 0)
            {
                return null;
            }

            var storage = definition?.AttributeType?.StorageType;
            switch (storage)
            {
                case AttributeStorageType.String when !(value is string):
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                case AttributeStorageType.Int when value is string intText:
                    return intText.Length == 0 ? null : (object)int.Parse(intText, System.Globalization.CultureInfo.InvariantCulture);
                case AttributeStorageType.Long when value is IConvertible && !(value is string):
                    return Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                case AttributeStorageType.VarcharArray when value is IEnumerable sequence && !(value is string):
                    return sequence.Cast<object>().Select(o => o?.ToString()).ToArray();
            }

            return value;
        }

        /// <summary>
        /// The value of the item's (single) key attribute.
        /// </summary>
        public static object KeyValueOf(DbParametricItem item)
        {
            var mapper = DbItemMapperFactory.Instance.Get(item.GetType());
            var key = mapper.GetKeys().FirstOrDefault();
            if (key == null)
                throw new OrmException($"{item.GetType().Name} has no key to refer to it by.");

            return item.GetValue(key);
        }

        private static string ToParameterName(string name)
        {
            var cleaned = Regex.Replace(name ?? "p", "[^A-Za-z0-9_]", "_");
            return char.IsLetter(cleaned.FirstOrDefault()) ? cleaned : "p" + cleaned;
        }
    }
}
