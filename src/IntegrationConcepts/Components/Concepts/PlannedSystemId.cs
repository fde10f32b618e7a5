using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a planned (database) system held in a cache.
    /// </summary>
    public class PlannedSystemId : ConceptAs<string>, IEquatable<PlannedSystemId>
    {
        public static implicit operator PlannedSystemId(string value)
        {
            return new PlannedSystemId { Value = value };
        }

        public static bool operator ==(PlannedSystemId a, PlannedSystemId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(PlannedSystemId a, PlannedSystemId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedSystemId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedSystemId && Equals((PlannedSystemId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedSystemId Empty = string.Empty;
    }
}
