/*
 * Configures attribute-configuration building for IFC rooms on the shared
 * AttributeConfigurationBuilder base. It supplies last-used storage under the room registry key
 * prefixed "ifc-", the type string "ifc-room" and a room default configuration.
 */
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using Integration.Ifc.Room;

namespace Galtenix.Client.Bim
{
    public class RoomAttributeConfigurationBuilder : AttributeConfigurationBuilder, IRoomAttributeConfigurationBuilder
    {
        private readonly IItemCache itemCache;
        private readonly IItemPropertyMapperFactory mapperFactory;

        /// <summary>
        /// The item cache is passed to the base and also kept, because the default configuration
        /// factory needs it.
        /// </summary>
        public RoomAttributeConfigurationBuilder(RoomConfigurationAttributeDefinitionManager configurationAttributeManager,
                                                 IUserPermission userPermission,
                                                 IUserPreferenceService userPreferenceService,
                                                 IItemCache itemCache,
                                                 IItemPropertyMapperFactory mapperFactory)
            : base(configurationAttributeManager, userPermission, new LastUsedAttributeConfigurationRegistryStorageHelper(Registry.Key.RoomConfiguration.WithPrefix("ifc-"), userPreferenceService), itemCache)
        {
            this.itemCache = itemCache;
            this.mapperFactory = mapperFactory;
        }

        protected override string Type
        {
            get
            {
                return "ifc-room";
            }
        }

        /// <summary>
        /// Combines the base attribute manager, item cache, a Room property mapper and the given
        /// external manager into the default configuration.
        /// </summary>
        protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager)
        {
            return new DefaultRoomAttributeConfiguration(GaltenixAttributeManager, itemCache, mapperFactory.Get<Room>(), manager);
        }
    }
}
