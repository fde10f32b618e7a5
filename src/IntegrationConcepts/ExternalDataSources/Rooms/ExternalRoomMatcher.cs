/*
 * Validates that both room lists are non-null and distinct and that a source is connected, then
 * hands matching to the room object handler of that source.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.ConnectionStatus;
using Infrastructure.Extensions;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// Matches galteNix rooms to model rooms through the object handler of the current data source.
    /// </summary>
    public sealed class ExternalRoomMatcher
    {
        private readonly IExternalDataSourceRegistry externalDataSourceRegistry;

        public ExternalRoomMatcher(IExternalDataSourceRegistry externalDataSourceRegistry)
        {
            this.externalDataSourceRegistry = externalDataSourceRegistry;
        }

        public ISyncMatchResult<IExternalRoom, Room> GetMatches(IEnumerable<Room> galtenixRooms, IEnumerable<IExternalRoom> externalRooms)
        {
            galtenixRooms.ThrowIfNull(nameof(galtenixRooms));
            galtenixRooms.ThrowIfNotDistinct(nameof(galtenixRooms));
            externalRooms.ThrowIfNull(nameof(externalRooms));
            externalRooms.ThrowIfNotDistinct(nameof(externalRooms));
            externalDataSourceRegistry.GetCurrent().ThrowIfNotConnectedToExternalDataSource();

            // The current source is asked from the registry on every call rather than cached, so a
            // change of source between calls is picked up.
            return externalDataSourceRegistry.GetCurrent().GetObjectHandler<Room, IExternalRoom>().GetMatchResult(galtenixRooms, externalRooms);
        }
    }
}
