/*
 * Covariant loader of native planned rooms, either by room external ids or by room keys, reached
 * through linked rooms or through linked spaces.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedRoomsLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadBy(IEnumerable<PlannedRoomExtId> roomExtIds);

        IEnumerable<TNativeObject> LoadLinkedToRooms(IEnumerable<RoomKey> roomKeys);

        IEnumerable<TNativeObject> LoadLinkedToSpaces(IEnumerable<RoomKey> roomKeys);
    }
}
