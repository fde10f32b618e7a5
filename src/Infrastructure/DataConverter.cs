using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Infrastructure
{
    /// <summary>
    /// Converts values as they come from the database or a service (boxed numbers, texts,
    /// object arrays, DBNull) to the types the program asks for.
    /// </summary>
    public static class DataConverter
    {
        /// <summary>
        /// The value as <typeparamref name="T"/>; null and DBNull give the default.
        /// </summary>
        public static T ToType<T>(this object value)
        {
            var converted = ChangeType(value, typeof(T));
            return converted == null || converted == DBNull.Value ? default : (T)converted;
        }

        /// <summary>
        /// The value as the type: a nullable type takes its underlying type, enums are read from
        /// their number or name, Guids and times from their text, arrays element by element;
        /// other values go through <see cref="Convert.ChangeType(object, Type, IFormatProvider)"/>
        /// with the invariant culture. Null and DBNull stay as they are.
        /// </summary>
        public static object ChangeType(this object value, Type type)
        {
            if (value == null || value == DBNull.Value)
                return value;

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(object) || target.IsInstanceOfType(value))
                return value;

            if (target.IsEnum)
                return value is string name ? Enum.Parse(target, name, ignoreCase: true) : Enum.ToObject(target, value);

            if (target == typeof(Guid))
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));

            if (target == typeof(DateTimeOffset))
                return value is DateTime dateTime ? new DateTimeOffset(dateTime) : DateTimeOffset.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

            if (target == typeof(TimeSpan))
                return TimeSpan.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

            if (target.IsArray && value is IEnumerable sequence && !(value is string))
            {
                var elementType = target.GetElementType();
                var items = sequence.Cast<object>().ToList();
                var array = Array.CreateInstance(elementType, items.Count);
                for (var i = 0; i < items.Count; i++)
                    array.SetValue(ChangeType(items[i], elementType) is var item && item != DBNull.Value ? item : null, i);

                return array;
            }

            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An array of the element type with no elements.
        /// </summary>
        public static Array EmptyArray(Type elementType)
        {
            return Array.CreateInstance(elementType, 0);
        }
    }

    /// <summary>
    /// A disposable that does nothing, where a caller expects something to dispose.
    /// </summary>
    public sealed class NoopDisposable : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
