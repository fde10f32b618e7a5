using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Managers;
using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Articles.Managers
{
    /// <summary>
    /// The properties an article takes over from its article level: the view filters and the
    /// sub-article categories, within the dialog's mediator scope.
    /// </summary>
    public class ArticleLevelInheritedPropertiesManager : IArticleLevelInheritedPropertiesManager
    {
        public ArticleLevelInheritedPropertiesManager(Mediator scope, ArticleViewFilterHandler viewFilterHandler, SubArticleCategoryService subArticleCategoryService)
        {
            Scope = scope;
            ViewFilterHandler = viewFilterHandler;
            SubArticleCategoryService = subArticleCategoryService;
        }

        public Mediator Scope { get; }

        public ArticleViewFilterHandler ViewFilterHandler { get; }

        public SubArticleCategoryService SubArticleCategoryService { get; }

        /// <summary>
        /// As the legacy ArticleViewFilterManager: an article shows the view type of its level or
        /// of the nearest level above that has one; articles without a view type add no filter, and
        /// several view types show only the elements all of them show.
        /// </summary>
        public IViewFilter GetViewFilter(IList<Article> articles)
        {
            var builders = ViewFilterHandler.BuilderFactory;
            var levels = builders.Get<ArticleLevel>().Get().ToDictionary(level => level.Id);
            var filters = articles.Select(article => ViewTypeOf(levels, article.ArticleLevelId))
                .Where(viewType => !string.IsNullOrEmpty(viewType))
                .Distinct()
                .Select(viewType => (IViewFilter) new ViewFilter(viewType, builders.Get<ArticleViewFilterElement>()
                    .Filter(f => f.Where(e => e.FilterName).IsEqualTo(viewType)).Get()))
                .ToList();

            if (filters.Count == 0)
                return null;
            if (filters.Count == 1)
                return filters[0];
            return new ViewFilter(string.Join(", ", filters.Select(f => f.Name)),
                filters[0].FilterElements.Where(element => filters.All(f => f.IsElementIncluded(element))));
        }

        private static string ViewTypeOf(IDictionary<int, ArticleLevel> levels, int levelId)
        {
            int? id = levelId;
            while (id.HasValue && levels.TryGetValue(id.Value, out var level))
            {
                if (!string.IsNullOrEmpty(level.ViewType))
                    return level.ViewType;
                id = level.ParentId;
            }
            return null;
        }
    }
}
