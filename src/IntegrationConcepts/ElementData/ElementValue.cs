using System;
using System.Globalization;
using Infrastructure.Units;

namespace Integration.Concepts.ElementData
{
    /// <summary>
    /// A value read from or written to an attribute of an external item, with its unit.
    /// </summary>
    public class ElementValue : IEquatable<ElementValue>
    {
        public ElementValue(object value) : this(value, UnitTypes.None)
        {
        }

        public ElementValue(object value, UnitTypes unitType)
        {
            Value = value;
            UnitType = unitType;
        }

        /// <summary>
        /// No value: the item lacks the attribute.
        /// </summary>
        public static ElementValue Empty { get; } = new ElementValue(null);

        public object Value { get; }

        public UnitTypes UnitType { get; }

        /// <summary>
        /// The value as text in the user's culture; empty for no value.
        /// </summary>
        public string StringValue => Value == null ? string.Empty : Convert.ToString(Value, CultureInfo.CurrentCulture);

        public bool Equals(ElementValue other)
        {
            return other is not null && Equals(Value, other.Value) && UnitType == other.UnitType;
        }

        public override bool Equals(object obj)
        {
            return obj is ElementValue other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Value, UnitType);
        }

        public override string ToString()
        {
            return StringValue;
        }
    }
}
