using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Id of an instance in the model (the external application).
    /// </summary>
    public class ModelledInstanceExtId : ConceptAs<string>, IEquatable<ModelledInstanceExtId>, IExtId
    {
        public static implicit operator ModelledInstanceExtId(string value)
        {
            return new ModelledInstanceExtId { Value = value };
        }

        public static bool operator ==(ModelledInstanceExtId a, ModelledInstanceExtId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledInstanceExtId a, ModelledInstanceExtId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledInstanceExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledInstanceExtId && Equals((ModelledInstanceExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => Value;

        public static readonly ModelledInstanceExtId Empty = string.Empty;
    }
}
