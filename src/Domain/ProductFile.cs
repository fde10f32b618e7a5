namespace Domain
{
    using global::System.Collections.Generic;

    /// <summary>
    /// A file attached to products (table offered_article_file; links in offered_article_file_map).
    /// </summary>
    public class ProductFile : FileMeta, ISupportFileFor<ProductFile, Product>
    {
        /// <summary>Files of this kind are read by users who may read the equipment.</summary>
        public override bool HasReadPermission(IUserPermission user) => user.EquipmentRights.HasReadPermission();

        public IList<Product> Products { get; set; } = new List<Product>();
    }

    public class ProductFileMapper : FileMapper<ProductFile>
    {
        public ProductFileMapper()
            : base("offered_article_file")
        {
            this.HasMany(x => x.Products)
                .Through("offered_article_file_map")
                .ParentKey("fileid")
                .ChildKey("offered_article_id");
            this.HasMany(x => x.Classifications)
                .Through("offered_article_file_classification_map")
                .ParentKey("fileid")
                .ChildKey("classification_id");
        }
    }
}
