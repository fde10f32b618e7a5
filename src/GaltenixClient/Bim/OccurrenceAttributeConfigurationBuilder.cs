/*
 * Configures attribute-configuration building for IFC occurrences on the shared
 * AttributeConfigurationBuilder base. It supplies last-used storage under the occurrence registry
 * key prefixed "ifc-", the type string "ifc-occurrence" and an occurrence default configuration.
 */
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using Integration.Ifc.Occurrences;

namespace Galtenix.Client.Bim
{
    public class OccurrenceAttributeConfigurationBuilder : AttributeConfigurationBuilder, IOccurrenceAttributeConfigurationBuilder
    {
        private readonly IItemCache itemCache;
        private readonly IItemPropertyMapperFactory mapperFactory;

        /// <summary>
        /// The item cache is passed to the base and also kept, since the default configuration
        /// factory needs it.
        /// </summary>
        public OccurrenceAttributeConfigurationBuilder(OccurrenceConfigurationAttributeDefinitionManager configurationAttributeManager,
                                                       IUserPermission userPermission,
                                                       IUserPreferenceService userPreferenceService,
                                                       IItemCache itemCache,
                                                       IItemPropertyMapperFactory mapperFactory)
            : base(configurationAttributeManager, userPermission, new LastUsedAttributeConfigurationRegistryStorageHelper(Registry.Key.OccurrenceConfiguration.WithPrefix("ifc-"), userPreferenceService), itemCache)
        {
            this.itemCache = itemCache;
            this.mapperFactory = mapperFactory;
            // Set after the base constructor runs; of the four builders here only this one turns
            // ConfigsNeedsKey off.
            ConfigsNeedsKey = false;
        }

        protected override string Type
        {
            get
            {
                return "ifc-occurrence";
            }
        }

        /// <summary>
        /// Combines the base attribute manager, item cache, an Occurrence property mapper and the
        /// given external manager into the default configuration.
        /// </summary>
        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager)
        {
            return new DefaultOccurrenceAttributeConfiguration(GaltenixAttributeManager, itemCache, mapperFactory.Get<Occurrence>(), manager);
        }
    }
}
