/*
 * Cache of planned rooms; resolving a key returns a tuple of two PlannedRoomKey values, the same
 * two-key shape that IPlannedRoomContainer exposes.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedRoomsCache<TNativeObject> where TNativeObject : IPlannedRoomContainer
    {
        IEnumerable<TNativeObject> Items { get; }

        PlannedRoomId Store(TNativeObject room);

        Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id);

        PlannedRoomExtId ResolveToExtID(PlannedRoomId id);

        TNativeObject Retrieve(PlannedRoomId id);
    }
}
