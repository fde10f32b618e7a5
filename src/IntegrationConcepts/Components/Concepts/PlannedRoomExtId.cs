using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Database id of a planned room.
    /// </summary>
    public class PlannedRoomExtId : ConceptAs<int>, IEquatable<PlannedRoomExtId>, IExtId
    {
        public static implicit operator PlannedRoomExtId(int value)
        {
            return new PlannedRoomExtId { Value = value };
        }

        public static bool operator ==(PlannedRoomExtId a, PlannedRoomExtId b)
        {
            return (ConceptAs<int>)a == (ConceptAs<int>)b;
        }

        public static bool operator !=(PlannedRoomExtId a, PlannedRoomExtId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedRoomExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedRoomExtId && Equals((PlannedRoomExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => IsEmpty() ? string.Empty : Convert.ToString(Value);

        public static readonly PlannedRoomExtId Empty = 0;
    }
}
