/*
 * Image service for products that uses the product's Id as the entity key; an entity that is not a
 * Product makes the cast throw.
 */
using Domain.Entities;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain.Services.Images
{
    public class ProductImageService : ImageServiceBase<ProductImage, Product>
    {
        internal ProductImageService(IDbItemBuilderFactory itemMapperBuilderFactory) : base(itemMapperBuilderFactory)
        {
        }

        public override object GetEntityId(ISupportImage entity)
        {
            return ((Product)entity).Id;
        }
    }
}
