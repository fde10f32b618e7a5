using System;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Base of the system keys: compares case-insensitively through GenericKey and only against
    /// another SystemKey, so keys of two families never compare equal.
    /// </summary>
    public abstract class SystemKey : GenericKey<object>, IEquatable<SystemKey>
    {
        protected const bool CASE_SENSITIVE = false;
        protected SystemKey(object value) : base(value, CASE_SENSITIVE) { }

        public bool Equals(SystemKey other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is SystemKey key && Equals(key);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
