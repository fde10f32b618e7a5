using Domain;

namespace Desktop.Articles.Managers
{
    /// <summary>The kinds of sub-article links (article_sub_category) the article dialog offers, from the item cache.</summary>
    public class SubArticleCategoryService
    {
        public SubArticleCategoryService(IItemCache itemCache)
        {
            ItemCache = itemCache;
        }

        public IItemCache ItemCache { get; }
    }
}
