/*
 * Configures attribute-configuration building for IFC systems on the shared
 * AttributeConfigurationBuilder base. It supplies last-used storage under the system registry key
 * prefixed "ifc-", the type string "ifc-system" and a system default configuration.
 */
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using Integration.Ifc.Systems;

namespace Galtenix.Client.Bim
{
    public class SystemAttributeConfigurationBuilder : AttributeConfigurationBuilder, ISystemAttributeConfigurationBuilder
    {
        private readonly IItemCache itemCache;
        private readonly IItemPropertyMapperFactory mapperFactory;

        /// <summary>
        /// The item cache is passed to the base and also kept, because the default configuration
        /// factory needs it.
        /// </summary>
        public SystemAttributeConfigurationBuilder(SystemConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                   IUserPermission userPermission,
                                                   IUserPreferenceService userPreferenceService,
                                                   IItemCache itemCache,
                                                   IItemPropertyMapperFactory mapperFactory)
            : base(galtenixAttributeManager, userPermission, new LastUsedAttributeConfigurationRegistryStorageHelper(Registry.Key.SystemConfiguration.WithPrefix("ifc-"), userPreferenceService), itemCache)
        {
            this.itemCache = itemCache;
            this.mapperFactory = mapperFactory;
        }

        protected override string Type
        {
            get
            {
                return "ifc-system";
            }
        }

        /// <summary>
        /// Combines the base attribute manager, item cache, a system property mapper and the given
        /// external manager into the default configuration.
        /// </summary>
        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager)
        {
            // The type is written as Domain.System so the name does not resolve to the root System
            // namespace.
            return new DefaultSystemAttributeConfiguration(GaltenixAttributeManager, itemCache, mapperFactory.Get<Domain.System>(), manager);
        }
    }
}
