using Domain;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.Concepts.Import.OccurrenceImporter
{
    /// <summary>
    /// The import attributes through which attribute configurations write values to occurrences:
    /// a relation takes the id of the related item, looked up when the value is converted; another
    /// writable attribute takes the value converted to its type; read-only attributes take none.
    /// </summary>
    public class OccurrenceImportAttributesFactory : IImportAttributeProvider
    {
        private readonly ImportAttributeUtils utils;

        public OccurrenceImportAttributesFactory(IItemPropertyMapper<Occurrence> propertyMapper,
            IItemCache itemCache,
            ISqlExecuter sqlExecuter,
            ImportAttributeUtils utils,
            IOccurrencePropertyMapperSettings settings,
            IItemPropertyMapperAttributeDescriptorBuilder<Occurrence> descriptorBuilder,
            IDbItemBuilder<Article> articleReader,
            ArticleSwapper articleSwapper,
            IOccurrenceResponsibilityProvider responsibilityProvider)
        {
            this.utils = utils;
        }

        public IImportAttribute GetImportAttribute(IAttributeDefinition attributeDefinition)
        {
            return utils.GetImportAttribute<Occurrence>(attributeDefinition as AttributeDefinition);
        }
    }
}
