using System;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Loading;

namespace Integration.Concepts.Components.Concepts
{
    /// <summary>
    /// Database id of a planned article.
    /// </summary>
    public class PlannedArticleExtId : ConceptAs<int>, IEquatable<PlannedArticleExtId>, IExtId
    {
        public static implicit operator PlannedArticleExtId(int value)
        {
            return new PlannedArticleExtId { Value = value };
        }

        public static bool operator ==(PlannedArticleExtId a, PlannedArticleExtId b)
        {
            return (ConceptAs<int>)a == (ConceptAs<int>)b;
        }

        public static bool operator !=(PlannedArticleExtId a, PlannedArticleExtId b)
        {
            return !(a == b);
        }

        public bool Equals(PlannedArticleExtId other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return obj is PlannedArticleExtId && Equals((PlannedArticleExtId)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        string IExtId.Value => IsEmpty() ? string.Empty : Convert.ToString(Value);

        public static readonly PlannedArticleExtId Empty = 0;
    }
}
