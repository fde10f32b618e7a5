/*
 * Extension methods on a group of linked instance-occurrence pairs pick the group's modelled
 * article and report whether the article relationships all match or any mismatch.
 */
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.LinkedDataModel;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Grouping
{
    public static class ArticleGroupExtensions
    {
        public static IModelledArticle GetModelledArticle(this IEnumerable<LinkedInstanceOccurrence> links)
        {
            // Takes the first non-empty article from the modelled side, then from the planned
            // side, and otherwise a new ModelledArticleInfo. FirstOrDefault gives null when
            // nothing qualifies, so ?? moves on to the next option.
            return
                links.Select(g => g.Modelled.Article.Modelled).FirstOrDefault(ma => !ma.IsEmpty()) ??
                links.Select(g => g.Planned.Article.Modelled).FirstOrDefault(ma => !ma.IsEmpty()) ??
                new ModelledArticleInfo();
        }

        public static bool IsLinkedWithArticleMismatch(this IEnumerable<LinkedInstanceOccurrence> links)
        {
            return links.Any(r => r.ArticleStatus == Concepts.RelationshipStatus.LinkedWithMismatch);
        }

        public static bool IsLinkedWithArticleMatch(this IEnumerable<LinkedInstanceOccurrence> links)
        {
            // An empty group counts as matched, because All is true when there are no elements.
            return links.All(r => r.ArticleStatus == Concepts.RelationshipStatus.Linked);
        }
    }
}
