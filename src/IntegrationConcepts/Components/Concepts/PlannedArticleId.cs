using System;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Internal id of a planned (database) article held in a cache.
    /// </summary>
    public class PlannedArticleId : ConceptAs<string>, IEquatable<PlannedArticleId>
    {
        public static implicit operator PlannedArticleId(string value)
        {
            return new PlannedArticleId { Value = value };
        }

        public static bool operator ==(PlannedArticleId a, PlannedArticleId b)
        {
            return (ConceptAs<string>)a == (ConceptAs<string>)b;
        }

        public static bool operator !=(PlannedArticleId a, PlannedArticleId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedArticleId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedArticleId && Equals((PlannedArticleId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static readonly PlannedArticleId Empty = string.Empty;
    }
}
