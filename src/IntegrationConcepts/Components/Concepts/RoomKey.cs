using System;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Base of the room keys: compares case-insensitively through GenericKey and only against
    /// another RoomKey, so keys of two families never compare equal.
    /// </summary>
    public abstract class RoomKey : GenericKey<object>, IEquatable<RoomKey>
    {
        protected const bool CASE_SENSITIVE = false;
        protected RoomKey(object value) : base(value, CASE_SENSITIVE) { }

        public bool Equals(RoomKey other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is RoomKey key && Equals(key);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
