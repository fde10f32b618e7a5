using System;
using System.Collections.Generic;

namespace Infrastructure.Framework.Concepts
{
    /// <summary>
    /// A value of one primitive type given its own name (an id, an external id): two concepts are
    /// equal when they are of the same type and hold equal values.
    /// </summary>
    public class ConceptAs<T> : IEquatable<ConceptAs<T>>
    {
        public T Value { get; set; }

        /// <summary>
        /// A concept is empty when it holds the type's default value; a string one also when it
        /// holds an empty string.
        /// </summary>
        public bool IsEmpty()
        {
            if (Value is string text)
            {
                return text.Length == 0;
            }

            return EqualityComparer<T>.Default.Equals(Value, default(T));
        }

        public static implicit operator T(ConceptAs<T> concept)
        {
            return concept == null ? default(T) : concept.Value;
        }

        public static bool operator ==(ConceptAs<T> a, ConceptAs<T> b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ConceptAs<T> a, ConceptAs<T> b)
        {
            return !(a == b);
        }

        public bool Equals(ConceptAs<T> other)
        {
            return other is not null && other.GetType() == GetType() && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ConceptAs<T> other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Value);
        }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}
