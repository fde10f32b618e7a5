using System.Collections.Generic;
using Domain;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Infrastructure.Preferences;

namespace Integration.Concepts.Import.ArticleImporter
{
    /// <summary>
    /// The import attributes through which attribute configurations (IFC, CAD add-in) write
    /// values to articles: a relation takes the id of the related item, looked up when the value
    /// is converted; another writable attribute takes the value converted to its type; read-only
    /// attributes take none.
    /// </summary>
    public class FrontendArticleImportAttributesFactory : ArticleImportAttributesFactoryBase
    {
        private readonly ImportAttributeUtils utils;

        public FrontendArticleImportAttributesFactory(IItemPropertyMapper<Article> propertyMapper,
            IDbItemBuilder<Article> articleReader,
            IItemCache itemCache,
            ISqlExecuter sqlExecuter,
            ISqlExecuter lookupExecuter,
            ImportAttributeUtils utils,
            IItemPropertyMapperAttributeDescriptorBuilder<Article> descriptorBuilder,
            IDbPreferenceService preferenceService)
            : base(propertyMapper, articleReader)
        {
            this.utils = utils;
        }

        protected override IReadOnlyDictionary<string, IImportAttribute> BuildCustom()
        {
            return new Dictionary<string, IImportAttribute>();
        }

        protected override IImportAttribute GetDefault(AttributeDefinition attributeDefinition)
        {
            return utils.GetImportAttribute<Article>(attributeDefinition);
        }
    }
}
