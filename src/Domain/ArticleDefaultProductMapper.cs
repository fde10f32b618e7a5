/*
 * Maps ArticleDefaultProduct onto the "product" relation. The mapper hands a nested builder to its
 * base constructor, and the builder's Build declares each column, the property it fills and the
 * language constant for its label. The supplier and manufacturer are mapped as references to Firm
 * records rather than as plain values.
 */
namespace Domain
{
    using Infrastructure;
    using Infrastructure.ORM;
    using Infrastructure.ORM.MapperBuilders;
    using Infrastructure.ORM.Attribute;
    using Languages;

    public class ArticleDefaultProductMapper : DbItemMapper<ArticleDefaultProduct>
    {
        public ArticleDefaultProductMapper()
            : base(new ArticleDefaultProductMapperBuilder())
        {
        }

        /// <summary>
        /// The builder is private and sealed, so this column layout is reachable only through
        /// ArticleDefaultProductMapper.
        /// </summary>
        private sealed class ArticleDefaultProductMapperBuilder : DbItemMapperBuilderBase<ArticleDefaultProduct>
        {
            public ArticleDefaultProductMapperBuilder()
                : base("product")
            {
            }

            public override void Build()
            {
                // "id" is declared as a serial id, the identity column of the relation.
                this.SerialId("id")
                    .BindTo(x => x.Id);
                this.Value("no")
                    .BindTo(x => x.Number)
                    .WithLabelConstant("LANG_NUMBER");
                this.Value("name")
                    .BindTo(x => x.Name)
                    .WithLabelConstant("LANG_NAME");
                this.Value("model")
                    .BindTo(x => x.ModelNumber)
                    .WithLabelConstant("LANG_MODEL");
                this.Value("fabricate")
                    .BindTo(x => x.Make)
                    .WithLabelConstant("LANG_MANUFACTURE");
                // article_id gets an explicit Int attribute type and no label constant.
                this.Value("article_id")
                    .WithAttributeType(new AttributeType(AttributeDataType.Int))
                    .BindTo(x => x.ArticleId);
                // Each BelongsTo reads a foreign key column and binds the referenced Firm, not the
                // raw key, to the property.
                this.BelongsTo<Firm>("supplier_id")
                    .BindTo(x => x.Supplier);
                this.BelongsTo<Firm>("manufacturer_id")
                    .BindTo(x => x.Manufacturer);
            }
        }
    }
}
