using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a modelled room held in a cache.
    /// </summary>
    public class ModelledRoomId : ConceptAs<string>, IEquatable<ModelledRoomId>
    {
        public static implicit operator ModelledRoomId(string value)
        {
            return new ModelledRoomId { Value = value };
        }

        public static bool operator ==(ModelledRoomId a, ModelledRoomId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledRoomId a, ModelledRoomId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledRoomId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledRoomId && Equals((ModelledRoomId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly ModelledRoomId Empty = string.Empty;
    }
}
