using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps products (offered articles).</summary>
    public class ProductMapper : DbItemMapper<Product>
    {
        public ProductMapper()
            : base(new ProductMapperBuilder())
        {
        }

        private sealed class ProductMapperBuilder : DbItemMapperBuilderBase<Product>
        {
            public ProductMapperBuilder()
                : base("offered_article")
            {
            }

            public override void Build()
            {
                SerialId("offered_article_id").WithPublicId("id").BindTo(x => x.Id);
                Value("article_id").BindTo(x => x.ArticleId);
                Value("tender_id").BindTo(x => x.TenderId);
                Value("article_no").BindTo(x => x.Number).WithLabelConstant("LANG_NUMBER");
                Value("article_name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME");
                SelectAttribute("product_user_permission", alias => "(SELECT coalesce(min(ur.rights), 5) FROM article a JOIN user_responsibility ur" +
                        $" ON ur.responsibility = a.responsibility AND ur.username = current_user WHERE a.article_id = {alias}.article_id)")
                    .BindTo(x => x.ProductUserPermission);

                Value("article_model").BindTo(x => x.ModelNumber).WithLabelConstant("LANG_MODEL");
                Value("fabricate").BindTo(x => x.Make);
                Value("comment").BindTo(x => x.Comment).WithLabelConstant("LANG_COMMENT");
                Value("currency").BindTo(x => x.Currency).WithLabelConstant("LANG_CURRENCY");
                Value("price").BindTo(x => x.Price).WithAttributeType(AttributeDataType.Decimal).WithLabelConstant("LANG_PRICE");
                BelongsTo<Article>("article_id").BindTo(x => x.Article).AsReadOnly();
                BelongsTo<Firm>("manufacturer_id").BindTo(x => x.Manufacturer).AsReadOnly();
                BelongsTo<Firm>("supplier_id").BindTo(x => x.Supplier).AsReadOnly();
                BelongsTo<Responsibility>("responsibility").BindTo(x => x.Responsibility).ForeignKeyType(AttributeStorageType.String).AsReadOnly();
            }
        }
    }
}
