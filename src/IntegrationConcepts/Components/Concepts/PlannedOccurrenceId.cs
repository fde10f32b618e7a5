using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a planned (database) occurrence held in a cache.
    /// </summary>
    public class PlannedOccurrenceId : ConceptAs<string>, IEquatable<PlannedOccurrenceId>
    {
        public static implicit operator PlannedOccurrenceId(string value)
        {
            return new PlannedOccurrenceId { Value = value };
        }

        /// <summary>
        /// The database id the internal id stands for.
        /// </summary>
        public static explicit operator int(PlannedOccurrenceId id)
        {
            return Convert.ToInt32(id.Value);
        }

        public static bool operator ==(PlannedOccurrenceId a, PlannedOccurrenceId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(PlannedOccurrenceId a, PlannedOccurrenceId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedOccurrenceId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedOccurrenceId && Equals((PlannedOccurrenceId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedOccurrenceId Empty = string.Empty;
    }
}
