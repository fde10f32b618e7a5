/*
 * Builds the built-in "bimplus-room" attribute mapping between local Room properties and Bimplus
 * room attributes. The constructor adds the key and name mappings unconditionally. It then fetches
 * the project's room attributes from the data source and adds each of the four remaining
 * local-to-Bimplus mappings only if the data source reports that attribute. Finally,
 * BuildAndValidateElements checks the finished set against the external attribute manager.
 * Constructing this class therefore blocks on a remote call.
 */
using Infrastructure.ORM.Internal;
using Infrastructure;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Domain;
using System;
using Infrastructure.Tasks;
using Infrastructure.ORM.Property.Mapper;
using System.Collections.Generic;

namespace Integration.Bimplus.Rooms
{
    public class BimplusDefaultRoomAttributeConfiguration : DefaultAttributeConfiguration
    {
        public BimplusDefaultRoomAttributeConfiguration(
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			IItemCache itemCache,
			IItemPropertyMapper<Room> mapper, IBimplusDataSource dataSource, IExternalAttributeManager externalAttributeManager) : base(galtenixAttributeManager, "bimplus-room", itemCache, BuiltInConfigurationId.BimplusRoom)
        {
            // The number and the remote IFC id are the key the rooms are matched by.
            AddElement(mapper.GetProperty(x => x.RoomFunctionNumber).StringId, BimPlusRoomAttributeIds.IfcId, AttributeConfigurationElementDirection.Key);
            // The local number is also written into the remote name.
            AddElement(mapper.GetProperty(x => x.RoomFunctionNumber).StringId, BimPlusRoomAttributeIds.Name, AttributeConfigurationElementDirection.Galtenix_to_External);

            // Blocks until the data source answers. The resulting dictionary is keyed by attribute
            // string id, which is what AddElementIfExistsInBimplus looks up.
            var bimplusAttributes = AsyncHelper.RunSync(() => dataSource.GetAllRoomAttributesAsync());

            AddElementIfExistsInBimplus(bimplusAttributes, mapper.GetProperty(x => x.Name).StringId, BimPlusRoomAttributeIds.FunctionId, AttributeConfigurationElementDirection.Galtenix_to_External);
            AddElementIfExistsInBimplus(bimplusAttributes, mapper.GetProperty(x => x.DesignedArea).StringId, BimPlusRoomAttributeIds.NetFloorAreaId, AttributeConfigurationElementDirection.Galtenix_to_External);
            // These two local ids are given as literal strings rather than taken from the Room
            // property mapper.
            AddElementIfExistsInBimplus(bimplusAttributes, "treatment_circumference", BimPlusRoomAttributeIds.NetPermimeterId, AttributeConfigurationElementDirection.Galtenix_to_External);
            AddElementIfExistsInBimplus(bimplusAttributes, "treatment_height", BimPlusRoomAttributeIds.HeightId, AttributeConfigurationElementDirection.Galtenix_to_External);


            // Runs after every AddElement call so validation sees the complete element set.
            BuildAndValidateElements(externalAttributeManager);
		}

		/// <summary>
		/// Converts the Guid into its free-attribute string id (the "attributes.content." prefix
		/// followed by the Guid) and adds the element only if that key is present. Otherwise it
		/// returns null, and the mapping is skipped without any error.
		/// </summary>
		private AttributeConfigurationElementWrapper AddElementIfExistsInBimplus(IReadOnlyDictionary<string, IExternalAttributeDefinition> bimplusAttribues, string galtenixId, Guid externalId, AttributeConfigurationElementDirection direction)
        {
            var stringId = BimPlusRoomAttributeIds.ToGuidExternalId(externalId);

            return bimplusAttribues.ContainsKey(stringId)
                ? AddElement(galtenixId, stringId, direction)
                : null;
		}
	}
}
