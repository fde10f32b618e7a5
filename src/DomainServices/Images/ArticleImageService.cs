/*
 * Image service for articles that uses the article's Id as the entity key; the cast throws
 * InvalidCastException when the entity is not an Article.
 */
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class ArticleImageService : ImageServiceBase<ArticleImage, Article>
    {
        internal ArticleImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((Article)entity).Id;
        }
    }
}
