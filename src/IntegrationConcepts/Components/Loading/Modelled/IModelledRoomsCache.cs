/*
 * Declares a cache of modelled-room containers. Store yields a ModelledRoomId, which the other
 * members take to resolve the external id, the key or the stored object. HasAnyInStorage,
 * GetByExtId and ResolveToId look rooms up by external id instead.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledRoomsCache<TNativeObject> where TNativeObject : class
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledRoomId Store(TNativeObject container);
        ModelledRoomExtId ResolveToExtId(ModelledRoomId id);
        ModelledRoomKey ResolveToKey(ModelledRoomId id);
        TNativeObject Retrieve(ModelledRoomId id);
        bool HasAnyInStorage(ModelledRoomExtId extId);
        TNativeObject GetByExtId(ModelledRoomExtId extId);

        ModelledRoomId ResolveToId(ModelledRoomExtId extId);
    }
}
