/*
 * Turns model rooms into a database filter selecting galteNix rooms that share their key values,
 * using the key pair of the current room attribute configuration.
 */
using System.Linq;
using System.Collections.Generic;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    public sealed class RoomsMatchFilterStore
    {
        private readonly IIfcConfigurationProvider configurationProvider;

        public RoomsMatchFilterStore(IIfcConfigurationProvider configurationProvider)
        {
            this.configurationProvider = configurationProvider;
        }
        /// <summary>
        /// Builds an IN filter on the galteNix key attribute, using the distinct key values read
        /// from the model rooms.
        /// </summary>
        public DbFilter GetMatchingGaltenixRoomsFilter(IEnumerable<IExternalRoom> externalRooms)
        {
            // Empty input throws, so callers must check for an empty list first, as
            // GetMatchingGaltenixRooms does.
            externalRooms.ThrowIfNullOrEmpty(nameof(externalRooms));

            var externalRoomsList = externalRooms.AsList();
            var key = configurationProvider.GetCurrentRoomAttributeConfiguration()
                                           .KeyAttributeDefinition;
            return DbFilter.In(key.GaltenixAttributeDefinition as DbAttributeDefinition,
                               externalRoomsList.Select(e => e.GetElementValue(key.ExternalAttributeDefinition)
                                                              .Value)
                                                .Distinct());
        }
    }
}
