/*
 * Configures attribute-configuration building for IFC articles by plugging article-specific pieces
 * into the shared AttributeConfigurationBuilder base. Those pieces are a last-used storage helper
 * under the article configuration registry key with an "ifc-" prefix, the type string
 * "ifc-article", and a factory for the built-in default configuration.
 */
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using Integration.Ifc.Articles;

namespace Galtenix.Client.Bim
{
    public class ArticleAttributeConfigurationBuilder : AttributeConfigurationBuilder, IArticleAttributeConfigurationBuilder
    {
        private readonly IItemCache itemCache;
        private readonly IItemPropertyMapperFactory mapperFactory;

        /// <summary>
        /// The item cache goes both to the base constructor and to a field, because
        /// GetPreBuiltConfigurationInstance needs it again alongside the mapper factory.
        /// </summary>
        public ArticleAttributeConfigurationBuilder(ArticleConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                    IUserPermission userPermission,
                                                    IUserPreferenceService userPreferenceService,
                                                    IItemCache itemCache,
                                                    IItemPropertyMapperFactory mapperFactory)
            : base(galtenixAttributeManager, userPermission, new LastUsedAttributeConfigurationRegistryStorageHelper(Registry.Key.ArticleConfiguration.WithPrefix("ifc-"), userPreferenceService), itemCache)
        {
            this.itemCache = itemCache;
            this.mapperFactory = mapperFactory;
        }

        protected override string Type
        {
            get
            {
                return "ifc-article";
            }
        }

        /// <summary>
        /// Builds the default article configuration from the base's attribute manager, the cached
        /// items, an Article property mapper and the given external manager.
        /// </summary>
        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager)
        {
            return new DefaultArticleAttributeConfiguration(GaltenixAttributeManager, itemCache, mapperFactory.Get<Article>(), manager);
        }
    }
}
