using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The built-in IFC room mapping: the space's Name holds the room number, the key, and its
    /// LongName the room's name.
    /// </summary>
    public class DefaultRoomAttributeConfiguration : DefaultAttributeConfiguration
    {
        public DefaultRoomAttributeConfiguration(IConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                 IItemCache itemCache,
                                                 IItemPropertyMapper<Room> mapper,
                                                 IExternalAttributeManager externalAttributeManager)
            : base(galtenixAttributeManager, "ifc-room", itemCache, BuiltInConfigurationId.IfcRoom)
        {
            AddElement(mapper.GetProperty(x => x.RoomFunctionNumber).StringId, "Name", AttributeConfigurationElementDirection.Key);
            AddElement(mapper.GetProperty(x => x.Name).StringId, "LongName", AttributeConfigurationElementDirection.ToGaltenix);
            // Runs after every element is added: validation sees only the elements present here.
            BuildAndValidateElements(externalAttributeManager);
        }
    }
}
