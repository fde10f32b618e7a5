using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// An attribute read from the database: <see cref="SelectAttrib"/> is its SQL expression and
    /// <see cref="SelectAs"/> the name its value is read back under.
    /// </summary>
    public abstract class DbAttributeDefinition : AttributeDefinition
    {
        protected DbAttributeDefinition(string stringId)
            : base(stringId)
        {
        }

        public abstract string SelectAttrib { get; }

        public virtual string SelectAs => StringId;

        /// <summary>
        /// Read back from the row an insert or update returns.
        /// </summary>
        public bool IsReturningAttribute { get; set; }

        /// <summary>
        /// The expression in a RETURNING clause.
        /// </summary>
        public virtual string ReturningSelectPart => $"{SelectAttrib} AS {SelectAs}";

        /// <summary>
        /// The item property the value is bound to, or null.
        /// </summary>
        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Loaded with the item even when the caller does not ask for it.
        /// </summary>
        public bool IsDefaultIncludedInLoad { get; set; }

        public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
        {
            return new List<DbAttributeDefinition> { this };
        }

        /// <summary>
        /// Creates the item's holder for this attribute (or gives the one it has).
        /// </summary>
        public DbAttribute CreateAttribute(DbParametricItem forItem)
        {
            return forItem.GetOrCreateAttribute(this);
        }

        /// <summary>
        /// Sets the value as read from the database (and the bound property): it counts as saved,
        /// not as a change.
        /// </summary>
        public bool LoadPersistedValue(object value, DbParametricItem forItem)
        {
            var attribute = CreateAttribute(forItem);
            if (!attribute.LoadValue(value))
                return false;

            forItem.ApplyToBoundProperty(attribute);
            return true;
        }

        /// <summary>
        /// Converts a value read from the database (DBNull is null) to the bound property's type,
        /// or keeps it as it is when no property is bound.
        /// </summary>
        public virtual object ConvertFromDb(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            return PropertyInfo == null ? value : ConvertTo(value, PropertyInfo.PropertyType);
        }

        internal static object ConvertTo(object value, Type targetType)
        {
            if (value == null)
                return null;

            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (type.IsInstanceOfType(value))
                return value;

            if (type.IsEnum)
                return value is string text ? Enum.Parse(type, text, ignoreCase: true) : Enum.ToObject(type, value);

            if (type.IsArray && value is IEnumerable sequence && !(value is string))
            {
                var elementType = type.GetElementType();
                var items = sequence.Cast<object>().Select(i => ConvertTo(i, elementType)).ToArray();
                var array = Array.CreateInstance(elementType, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }

            if (value is IConvertible)
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);

            return value;
        }
    }
}
