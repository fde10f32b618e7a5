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

        /// <summary>The tender the product was offered in; null for a product offered in none.</summary>
        public int? TenderId { get; set; }

        /// <summary>A product may be edited only by a user with write rights on equipment.</summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return !user.EquipmentRights.HasWritePermission();
        }
    }
}
