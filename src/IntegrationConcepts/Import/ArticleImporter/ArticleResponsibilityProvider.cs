/*
 * Gives the base class a delegate that reads the user's writable article responsibilities when
 * invoked, along with the item cache.
 */
using Domain;

namespace Integration.Concepts.Import.ArticleImporter
{
    public class ArticleResponsibilityProvider : ResponsibilityProviderBase<Article>, IArticleResponsibilityProvider
    {
        public ArticleResponsibilityProvider(IUserResponsibilities userResponsibilities, IItemCache itemCache)
            : base(() => userResponsibilities.WritableResponsibilitiesForArticles, itemCache)
        {
        }
    }
}
