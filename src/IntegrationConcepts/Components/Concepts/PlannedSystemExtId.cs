using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Database id of a planned system.
    /// </summary>
    public class PlannedSystemExtId : ConceptAs<int>, IEquatable<PlannedSystemExtId>, IExtId
    {
        public static implicit operator PlannedSystemExtId(int value)
        {
            return new PlannedSystemExtId { Value = value };
        }

        public static bool operator ==(PlannedSystemExtId a, PlannedSystemExtId b)
        {
            return (ConceptAs<int>)a == (ConceptAs<int>)b;
        }

        public static bool operator !=(PlannedSystemExtId a, PlannedSystemExtId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedSystemExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedSystemExtId && Equals((PlannedSystemExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => IsEmpty() ? string.Empty : Convert.ToString(Value);

        public static readonly PlannedSystemExtId Empty = 0;
    }
}
