using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a planned (database) room held in a cache.
    /// </summary>
    public class PlannedRoomId : ConceptAs<string>, IEquatable<PlannedRoomId>
    {
        public static implicit operator PlannedRoomId(string value)
        {
            return new PlannedRoomId { Value = value };
        }

        public static bool operator ==(PlannedRoomId a, PlannedRoomId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(PlannedRoomId a, PlannedRoomId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedRoomId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedRoomId && Equals((PlannedRoomId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedRoomId Empty = string.Empty;
    }
}
