/*
 * Defines the article-level group types: a shared base that exposes the group's planned and
 * modelled articles, and three variants for linked, modelled-only and planned-only articles. Each
 * variant checks its instances in its constructor and throws InvalidGroupException when they don't
 * match its kind, so any constructed variant has passed that check.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.Framework.Commands;
using Integration.Concepts.Components.Framework.Commands.Sync.Room;
using Integration.Concepts.Components.Framework.Queries;

namespace Integration.Concepts.Components.Grouping
{
    public abstract class ArticleGroup : LinkedInstancesGroup
    {
        protected ArticleGroup(IEnumerable<LinkedInstanceOccurrence> links)
            : base(GroupBy.Article, links)
        { }

        public IEnumerable<IPlannedArticle> GetPlannedArticles()
        {
            // Keeps articles whose IsEmpty() is not true and copies them to an array, so the
            // caller gets a fixed result.
            return Instances.GetPlannedArticles().Where(pa => pa.IsEmpty() != true).ToArray();
        }

        public IModelledArticle GetModelledArticle()
        {
            return this.Instances.GetModelledArticle();
        }
    }


    public class LinkedArticleGroup : ArticleGroup
    {
        public LinkedArticleGroup(IEnumerable<LinkedInstanceOccurrence> links)
            : base(links)
        {
            if (!this.Instances.IsLinkedArticleGroup())
            {
                throw new InvalidGroupException("Trying to create a LinkedArticleGroup with an article that is not linked");
            }
        }
    }

    public class ModelledOnlyArticleGroup : ArticleGroup
    {
        public ModelledOnlyArticleGroup(IEnumerable<LinkedInstanceOccurrence> links)
            : base(links)
        {
            if (!this.Instances.IsModelledOnlyArticleGroup())
            {
                throw new InvalidGroupException("Trying to create a ModelledOnlyArticleGroup with an article that is not modelled only");
            }
        }
    }


    public class PlannedOnlyArticleGroup : ArticleGroup
    {
        public PlannedOnlyArticleGroup(IEnumerable<LinkedInstanceOccurrence> links)
            : base(links)
        {
            if (!this.Instances.IsPlannedOnlyArticleGroup())
            {
                throw new InvalidGroupException("Trying to create a PlannedOnlyArticleGroup with an article that is not planned only");
            }
        }

        public PlannedArticleId GetArticleId()
        {
            // Distinct and null removal run before SingleOrDefault, so repeats of one article are
            // fine, but two different articles make SingleOrDefault throw; with none left, the
            // Empty id is returned.
            IPlannedArticle plannedArticle = this.GetPlannedArticles().Distinct().IgnoreNulls().SingleOrDefault();

            return plannedArticle?.Id ?? PlannedArticleId.Empty;
        }
    }

}
