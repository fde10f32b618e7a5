using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;

namespace Domain.Services.ViewFilters
{
    /// <summary>
    /// The view filters of articles (which properties an article view shows), read and saved through
    /// the builder and persister factories it is handed.
    /// </summary>
    public class ArticleViewFilterService
    {
        public ArticleViewFilterService(IDbItemBuilderFactory builderFactory, IDbItemPersisterFactory persisterFactory)
        {
            BuilderFactory = builderFactory;
            PersisterFactory = persisterFactory;
        }

        public IDbItemBuilderFactory BuilderFactory { get; }

        public IDbItemPersisterFactory PersisterFactory { get; }
    }
}
