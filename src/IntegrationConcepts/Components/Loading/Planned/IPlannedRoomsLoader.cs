/*
 * Declares loading of planned-room containers by filter or external ids, or by RoomKey values
 * linked to rooms or to spaces.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedRoomsLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadBy(DbFilter filter);
        IEnumerable<TNativeObject> LoadBy(IEnumerable<PlannedRoomExtId> roomExtIds);
        IEnumerable<TNativeObject> LoadLinkedToRooms(IEnumerable<RoomKey> roomKeys);
        IEnumerable<TNativeObject> LoadLinkedToSpaces(IEnumerable<RoomKey> roomKeys);
    }
}
