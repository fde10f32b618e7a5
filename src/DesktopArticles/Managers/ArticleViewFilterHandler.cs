using Domain.Services.ViewFilters;
using Domain;
using Infrastructure.ORM;

namespace Desktop.Articles.Managers
{
    /// <summary>The article view filters of the article dialog: the filter service over the item cache.</summary>
    public class ArticleViewFilterHandler
    {
        public ArticleViewFilterHandler(ArticleViewFilterService viewFilterService, IItemCache itemCache, IDbItemBuilderFactory builderFactory)
        {
            ViewFilterService = viewFilterService;
            ItemCache = itemCache;
            BuilderFactory = builderFactory;
        }

        public ArticleViewFilterService ViewFilterService { get; }

        public IItemCache ItemCache { get; }

        public IDbItemBuilderFactory BuilderFactory { get; }
    }
}
