namespace Domain.Entities
{
    /// <summary>Maps the pictures of a product (offered_article_image).</summary>
    public class ProductImageMapper : ImageMapper<ProductImage>
    {
        public ProductImageMapper()
            : base(new ImageMapperBuilder<ProductImage>("offered_article_image", "offered_article_id"))
        {
        }
    }
}
