using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Id of an article (type) in the model.
    /// </summary>
    public class ModelledArticleExtId : ConceptAs<string>, IEquatable<ModelledArticleExtId>, IExtId
    {
        public static implicit operator ModelledArticleExtId(string value)
        {
            return new ModelledArticleExtId { Value = value };
        }

        public static bool operator ==(ModelledArticleExtId a, ModelledArticleExtId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledArticleExtId a, ModelledArticleExtId b)
        {
            return !(a == b);
        }

        public bool Equals(ModelledArticleExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledArticleExtId && Equals((ModelledArticleExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => Value;

        public static readonly ModelledArticleExtId Empty = string.Empty;
    }
}
