/*
 * String-backed identifier for a modelled article, whose equality and hashing defer to the
 * ConceptAs<string> base. A string converts implicitly into a new instance.
 */
using Infrastructure.Framework.Concepts;
using System;

namespace Integration.Concepts.Components.Concepts
{
    public class ModelledArticleId : ConceptAs<string>, IEquatable<ModelledArticleId>
    {
        public static implicit operator ModelledArticleId(string value)
        {
            return new ModelledArticleId { Value = value };
        }

        public static bool operator ==(ModelledArticleId a, ModelledArticleId b)
        {
            // Casting to the base type selects the base operator; without the casts this call
            // would resolve back to this operator and recurse.
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(ModelledArticleId a, ModelledArticleId b)
        {
            return !(a == b);
        }


        public bool Equals(ModelledArticleId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is ModelledArticleId && Equals((ModelledArticleId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Built through the implicit conversion from string.Empty.
        /// </summary>
        public static readonly ModelledArticleId Empty = string.Empty;
    }
}
