/*
 * Partitions linked instance occurrences into article groups: each occurrence gets a key naming
 * one article, occurrences with equal keys are bucketed together, and each bucket is handed to the
 * injected factory to become a group. The key prefers a modelled article and falls back to the
 * planned one, so an occurrence whose planned article links to a modelled article lands in the
 * same bucket as occurrences carrying that modelled article directly. Through the Grouper base,
 * this grouping runs only when the requested flags include Article.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Grouping
{
    public class ArticleGrouper : Grouper
    {
        /// <summary>
        /// Decides what group object each bucket of occurrences becomes.
        /// </summary>
        private readonly IArticleGroupFactory factory;

        public ArticleGrouper(IGrouper innerGrouper, IArticleGroupFactory factory)
            : base(GroupBy.Article, innerGrouper)
        {
            this.factory = factory;
        }

        protected override IEnumerable<LinkedInstancesGroup> PerformGrouping(IEnumerable<LinkedInstanceOccurrence> candidates)
        {
            // Deferred: nothing is keyed or built until the caller enumerates. Keys are compared
            // through IEquatable<BaseKey> and GetHashCode, so two occurrences share a bucket only
            // when their key types match and their article Ids are equal.
            var result =
                candidates.Select(c => new { Item = c, GroupingKey = this.GetKey(c) }).GroupBy(rel => rel.GroupingKey)
                    .Select(g =>
                    {
                        var articleGroup =
                            factory.BuildFrom(g.Select(x => x.Item));

                        return articleGroup;
                    })
                    ;

            return result;
        }

        /// <summary>
        /// Example: an occurrence with no modelled article on its modelled side but a linked
        /// planned article gets a modelled key from that link; if neither holds, it gets a planned
        /// key from the planned article.
        /// </summary>
        private BaseKey GetKey(LinkedInstanceOccurrence relationship)
        {
            if (relationship.Modelled.Article.IsModelled())
            {
                return new ModelledArticleKey(relationship.Modelled.Article.Modelled);
            }

            if (relationship.Planned.Article.IsLinked())
            {
                return new ModelledArticleKey(relationship.Planned.Article.Modelled);
            }

            return new PlannedArticleKey(relationship.Planned.Article.Planned);
        }

        /// <summary>
        /// A modelled key never equals a planned key, even with matching Ids, since each
        /// Equals(BaseKey) checks the other's type first.
        /// </summary>
        private abstract class BaseKey : IEquatable<BaseKey>
        {
            public abstract bool Equals(BaseKey other);
        }

        private class ModelledArticleKey : BaseKey
        {
            private readonly IModelledArticle value;

            public ModelledArticleKey(IModelledArticle value)
            {
                this.value = value;
            }

            public override bool Equals(BaseKey other)
            {
                return other is ModelledArticleKey && Equals((ModelledArticleKey)other);
            }

            public bool Equals(ModelledArticleKey other)
            {

                return other != null && EqualityComparer<ModelledArticleId>.Default.Equals(this.value.Id, other.value.Id);
            }

            public override bool Equals(object other)
            {
                if (other is BaseKey)
                {
                    return this.Equals((BaseKey)other);
                }

                return false;
            }

            public override int GetHashCode()
            {
                // Keys with no value or no Id all hash to 0.
                return this.value is null || this.value.Id == null ? 0 : this.value.Id.GetHashCode();
            }
        }

        private class PlannedArticleKey : BaseKey
        {
            private readonly IPlannedArticle value;

            public PlannedArticleKey(IPlannedArticle value)
            {
                this.value = value;
            }

            public override bool Equals(BaseKey other)
            {
                return other is PlannedArticleKey && Equals((PlannedArticleKey)other);
            }

            public bool Equals(PlannedArticleKey other)
            {

                return other != null && EqualityComparer<PlannedArticleId>.Default.Equals(this.value.Id, other.value.Id);
            }

            public override bool Equals(object other)
            {
                if (other is BaseKey)
                {
                    return this.Equals((BaseKey)other);
                }

                return false;
            }

            public override int GetHashCode()
            {
                return this.value is null || this.value.Id == null ? 0 : this.value.Id.GetHashCode();
            }
        }

    }
}
