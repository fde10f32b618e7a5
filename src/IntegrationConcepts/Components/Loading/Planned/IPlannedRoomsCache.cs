/*
 * Declares a cache of planned-room containers. Store yields a PlannedRoomId, which resolves to the
 * external id, the key pair or the stored object.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedRoomsCache<TNativeObject> where TNativeObject : IPlannedRoomContainer
    {
        IEnumerable<TNativeObject> Items { get; }

        PlannedRoomId Store(TNativeObject roomContainer);

        /// <summary>
        /// Key resolution yields a Tuple of two PlannedRoomKey values, the same shape that
        /// IPlannedRoomsRepository.ResolveToKey returns.
        /// </summary>
        Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id);
        PlannedRoomExtId ResolveToExtID(PlannedRoomId id);
        TNativeObject Retrieve(PlannedRoomId id);
    }
}
