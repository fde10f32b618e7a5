/*
 * Sets up the article attribute definition manager by passing a translator, the article property
 * mapper and a FrontendArticleImportAttributesFactory to the base class. The first two
 * constructors fall back to the current project cache, and the first also builds its translator
 * from that cache; all three end in the last one. Each executer argument calls
 * QueryLegacy.GetExecuterUI on its own. The legacy item builder receives lambdas, so it fetches
 * the executer and project only when it invokes them.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Domain;
using Frontend.Integration.AttributeConfiguration;
using Infrastructure.ORM;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import;
using Integration.Concepts.Import.ArticleImporter;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.ORM
{
    public class ArticleConfigurationAttributeDefinitionManager : ConfigurationAttributeDefinitionManager<Domain.Article>
    {
        public ArticleConfigurationAttributeDefinitionManager(IItemPropertyMapper<Domain.Article> articlePropertyMapper)
            : this(new ArticleConfigurationAttributeTranslator(ProjectBase.CurrentInstance.Cache), articlePropertyMapper, ProjectBase.CurrentInstance.Cache)
        {
        }

        public ArticleConfigurationAttributeDefinitionManager(IConfigAttributeIdTranslator attributeTranslator, IItemPropertyMapper<Domain.Article> articlePropertyMapper)
            : this(attributeTranslator, articlePropertyMapper, ProjectBase.CurrentInstance.Cache)
        {
        }

        /// <summary>
        /// The same propertyMapper feeds the base class, the import factory and the descriptor
        /// builder.
        /// </summary>
        public ArticleConfigurationAttributeDefinitionManager(IConfigAttributeIdTranslator attributeTranslator, IItemPropertyMapper<Domain.Article> propertyMapper, IItemCache cache)
            : base(
                attributeTranslator,
                propertyMapper,
                new FrontendArticleImportAttributesFactory(
                    propertyMapper,
                    new DbItemMapperBuilder<Domain.Article>(),
                    cache,
                    QueryLegacy.GetExecuterUI(),
                    QueryLegacy.GetExecuterUI(),
                    new ImportAttributeUtils(
                        QueryLegacy.GetExecuterUI(),
                        Domain.Services.DbItemBuilderFactory.CreateLegacy(() => QueryLegacy.GetExecuterUI(), () => ProjectBase.CurrentInstance, DbItemMapperFactory.Instance)),
                    new ItemPropertyMapperAttributeDescriptorBuilder<Domain.Article>(propertyMapper),
                    ProjectBase.CurrentInstance.AppData))
        {
        }
    }
}
