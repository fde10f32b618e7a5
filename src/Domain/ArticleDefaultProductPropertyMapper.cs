/*
 * Builds the list of displayable and filterable properties for a default product. It takes every
 * column declared in the database mapper under the product heading, then adds the linked
 * manufacturer's and supplier's properties as related mappers.
 */
namespace Domain
{
    using Infrastructure.ORM;
    using Infrastructure.ORM.Property.Mapper;
    using Languages;

    /// <summary>
    /// Field mapping for a Default material
    /// </summary>
    public class ArticleDefaultProductPropertyMapper : ItemPropertyMapper<ArticleDefaultProduct>
    {
        public ArticleDefaultProductPropertyMapper(IItemPropertyMapperFactory mapperFactory)
            : base(mapperFactory)
        {
            // The group title passed here is the already translated text, not the constant.
            this.AddAllPropertiesFromDbMapper(Language.Get("LANG_PRODUCT"));

            // Both related firms are placed in the same general-marks attribute group, so their
            // fields appear together.
            this.AddRelatedMapper(x => x.Manufacturer, Language.Get("LANG_MANUFACTURER"))
                .WithAttributeGroupConstant("LANG_GENERAL_MARKS");
            this.AddRelatedMapper(x => x.Supplier, Language.Get("LANG_SUPPLIER"))
                .WithAttributeGroupConstant("LANG_GENERAL_MARKS");
        }
    }
}
