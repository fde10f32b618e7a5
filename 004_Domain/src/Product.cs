using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A product (offered article) bought for an article.</summary>
    public class Product : DbParametricItem, ISupportImage, IProduct, ISupportFile<ProductFile>
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public int ArticleId { get; set; }
    }
}
