using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Id of a room or space in the model.
    /// </summary>
    public class ModelledRoomExtId : ConceptAs<string>, IEquatable<ModelledRoomExtId>, IExtId
    {
        public static implicit operator ModelledRoomExtId(string value)
        {
            return new ModelledRoomExtId { Value = value };
        }

        public static bool operator ==(ModelledRoomExtId a, ModelledRoomExtId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledRoomExtId a, ModelledRoomExtId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledRoomExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledRoomExtId && Equals((ModelledRoomExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => Value;

        public static readonly ModelledRoomExtId Empty = string.Empty;
    }
}
