using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.ExternalDataSources.Rooms
{
    /// <summary>
    /// The room handler of an external data source: besides matching rooms by key, it can sum the
    /// spaces of the model that belong to a room group or to room levels, and read the model's
    /// spatial structure (a source that cannot, throws).
    /// </summary>
    public interface IExternalRoomHandler : IExternalObjectHandler<Room, IExternalRoom>
    {
        RoomGroupQueryResult GetSpaceCountAndAreaForRoomsInRoomGroup(RoomGroup roomGroup, IEnumerable<Room> roomsInGroup);

        IEnumerable<RoomLevelQueryResult> GetSpaceCountAndAreaForRoomsInRoomLevels(IEnumerable<RoomLevel> roomLevels);

        IEnumerable<IExternalSpatialStructure> GetSpatialStructure();
    }
}
