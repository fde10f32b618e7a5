/*
 * Same signature as IPlannedRoomsCache.ResolveToKey, so that method can be passed as this
 * delegate.
 */
using System;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToPlannedRoomKey(PlannedRoomId id);
}
