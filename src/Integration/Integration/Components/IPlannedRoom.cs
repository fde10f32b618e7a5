/*
 * Planned room with a typed id, a status and a description, identifiable and equatable to other
 * planned rooms.
 */
using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedRoom : IIdentifiable, IEquatable<IPlannedRoom>
    {
        PlannedRoomId Id { get; }
        RequestStatus Status { get; }
        string Description { get; }
    }
}
