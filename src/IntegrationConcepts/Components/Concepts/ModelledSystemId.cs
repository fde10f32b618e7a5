using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a modelled system held in a cache.
    /// </summary>
    public class ModelledSystemId : ConceptAs<string>, IEquatable<ModelledSystemId>
    {
        public static implicit operator ModelledSystemId(string value)
        {
            return new ModelledSystemId { Value = value };
        }

        public static bool operator ==(ModelledSystemId a, ModelledSystemId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledSystemId a, ModelledSystemId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledSystemId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledSystemId && Equals((ModelledSystemId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly ModelledSystemId Empty = string.Empty;
    }
}
