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

        /// <summary>The signed-in user's permission over the product (through its article's responsibility).</summary>
        public PermissionLevel ProductUserPermission { get; set; }

        public string NumberAndName => string.IsNullOrEmpty(Number) ? Name : Number + " " + Name;

        public string ModelNumber { get; set; }

        /// <summary>The brand the product is made under.</summary>
        public string Make { get; set; }

        public string Comment { get; set; }

        /// <summary>The code of the currency <see cref="Price"/> is given in.</summary>
        public string Currency { get; set; }

        public decimal? Price { get; set; }

        public Article Article { get; set; }

        public Firm Manufacturer { get; set; }

        public Firm Supplier { get; set; }

        public Responsibility Responsibility { get; set; }

        /// <summary>A product may be edited only by a user with write rights on equipment.</summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return !user.EquipmentRights.HasWritePermission();
        }
    }
}
