using System;
using System.Collections;
using System.Globalization;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// An item's value for one database attribute. A value set by the program counts as a
    /// change (<see cref="HasChanged"/>) until it is saved; a value loaded from the database does not.
    /// </summary>
    public class DbAttribute
    {
        private object value;

        public DbAttribute(DbAttributeDefinition definition, DbParametricItem item)
        {
            Definition = definition;
            Item = item;
        }

        public DbAttributeDefinition Definition { get; }

        public DbParametricItem Item { get; }

        public object Value
        {
            get => value;
            set
            {
                if (Equals(this.value, value))
                    return;

                this.value = value;
                HasChanged = true;
            }
        }

        public bool HasChanged { get; private set; }

        /// <summary>
        /// The value as text (invariant culture), as key values are compared with a model's
        /// parameter values; null for no value.
        /// </summary>
        public string StrValue => value == null || value == DBNull.Value ? null : Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Null, DBNull, an empty string or an empty array.
        /// </summary>
        public bool IsEmpty =>
            value == null
            || value == DBNull.Value
            || (value is string text && text.Length == 0)
            || (value is ICollection collection && collection.Count == 0);

        /// <summary>
        /// Takes the value as read from the database. Returns false when it cannot be converted
        /// to the bound property's type.
        /// </summary>
        public bool LoadValue(object loadedValue)
        {
            try
            {
                value = Definition.ConvertFromDb(loadedValue);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }

            HasChanged = false;
            return true;
        }

        /// <summary>
        /// The value has been written to the database.
        /// </summary>
        public void SetValueIsSaved()
        {
            HasChanged = false;
        }

        public override string ToString() => $"{Definition.StringId} = {value}";
    }
}
