/*
 * Base class for keys compared as text. The wrapped value is turned into text once, at
 * construction. Equality, the == operators and hashing all compare that text ordinally, ignoring
 * case unless caseSensitive is set, and keys whose text is blank never equal another instance.
 */
using System;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Defines the base class for keys
    /// </summary>
    public abstract class GenericKey<TKey> : IEquatable<GenericKey<TKey>>
    {
        private readonly bool caseSensitive;

        protected GenericKey(TKey value, bool caseSensitive = false)
        {
            Value = value;
            this.caseSensitive = caseSensitive;
            // A null value becomes an empty string, so AsString is never null and GetHashCode can
            // use it directly.
            AsString = Value == null ? string.Empty : Convert.ToString(Value);
            IsEmpty = string.IsNullOrWhiteSpace(AsString);
        }

        public static bool operator ==(GenericKey<TKey> a, GenericKey<TKey> b)
        {
            return (object)a == (object)b || (object)a != null && a.Equals(b);
        }

        public static bool operator !=(GenericKey<TKey> a, GenericKey<TKey> b)
        {
            return !(a == b);
        }

        public TKey Value { get; }

        public string AsString { get; }

        public bool IsEmpty { get; }

        public bool Equals(GenericKey<TKey> other)
        {
            // Only this key's own caseSensitive flag is used. By default "ABC" equals "abc", but
            // two distinct keys with blank text are unequal.
            return (object)this == (object)other ||
                   (object)other != null &&
                   !IsEmpty &&
                   !other.IsEmpty &&
                   string.Equals(AsString, other.AsString,
                                 caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is GenericKey<TKey> && Equals((GenericKey<TKey>) obj);
        }

        public override int GetHashCode()
        {
            return caseSensitive
                ? AsString.GetHashCode()
                : StringComparer.OrdinalIgnoreCase.GetHashCode(AsString);
        }
    }
}
