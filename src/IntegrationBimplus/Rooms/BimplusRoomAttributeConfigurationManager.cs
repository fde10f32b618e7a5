/*
 * Specializes the Bimplus attribute configuration manager for rooms: it builds one configuration
 * builder at construction and defers resolving the room attribute manager through a callback.
 */
using Integration.Concepts;
using Integration.Concepts.Configurations;
using System;

namespace Integration.Bimplus.Rooms
{
    public class BimplusRoomAttributeConfigurationManager : AttributeConfigurations.BimplusAttributeConfigurationManagerBase, IBimplusRoomAttributeConfigurationManager
    {
        public BimplusRoomAttributeConfigurationManager(Func<IBimplusRoomAttributeConfigurationBuilderWrite> configurationBuilder, Func<BimplusRoomAttributeManager> getExternalAttributeManager) : base(configurationBuilder(), () => getExternalAttributeManager())
        {

        }
    }
}
