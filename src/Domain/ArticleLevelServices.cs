/*
 * Decides whether articles may be moved into an article level by looking up that level's child
 * levels through the builder factory.
 */
namespace Domain
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;

    public class ArticleLevelServices : IArticleLevelServices
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public ArticleLevelServices(IDbItemBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        /// <summary>
        /// Filters ArticleLevel records on ParentId equal to itemGroup.Id and returns true only
        /// when the query finds none. For example, if a level with ParentId 5 exists, moving into
        /// group 5 gives false. The answer comes from the target group's child levels.
        /// </summary>
        public bool CanMoveItems(IEnumerable<Article> items, ArticleLevel itemGroup)
        {
            var builder = this.builderFactory.Get<ArticleLevel>();
            var descendantParentIdFilterAttribute = builder.Mapper.GetProperty<int?>(x => x.ParentId);
            var descendantsResult =
                builder.GetItems(new DbFilter(new DbFilterAttribute(descendantParentIdFilterAttribute, itemGroup.Id)));

            return !descendantsResult.Any();
        }
    }
}
