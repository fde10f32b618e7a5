/*
 * Planned room wrapper that carries two PlannedRoomKey values, RoomKey and SpaceKey; unlike the
 * other members, Native is settable.
 */
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedRoomContainer
    {
        PlannedRoomExtId ExtID { get; }

        PlannedRoomKey RoomKey { get; }

        PlannedRoomKey SpaceKey { get; }

        string Description { get; }

        Room Native { get; set; }
    }
}
