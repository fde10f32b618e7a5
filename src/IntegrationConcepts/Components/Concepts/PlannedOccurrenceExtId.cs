using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Database id of a planned occurrence, as text.
    /// </summary>
    public class PlannedOccurrenceExtId : ConceptAs<string>, IEquatable<PlannedOccurrenceExtId>, IExtId
    {
        public static implicit operator PlannedOccurrenceExtId(string value)
        {
            return new PlannedOccurrenceExtId { Value = value };
        }

        public static bool operator ==(PlannedOccurrenceExtId a, PlannedOccurrenceExtId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(PlannedOccurrenceExtId a, PlannedOccurrenceExtId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedOccurrenceExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedOccurrenceExtId && Equals((PlannedOccurrenceExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => Value;

        public static readonly PlannedOccurrenceExtId Empty = string.Empty;
    }
}
