using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Id of a system in the model.
    /// </summary>
    public class ModelledSystemExtId : ConceptAs<string>, IEquatable<ModelledSystemExtId>, IExtId
    {
        public static implicit operator ModelledSystemExtId(string value)
        {
            return new ModelledSystemExtId { Value = value };
        }

        public static bool operator ==(ModelledSystemExtId a, ModelledSystemExtId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledSystemExtId a, ModelledSystemExtId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledSystemExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledSystemExtId && Equals((ModelledSystemExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => Value;

        public static readonly ModelledSystemExtId Empty = string.Empty;
    }
}
