/*
 * Cache of modelled rooms; Store returns a ModelledRoomId, which is then used to retrieve the
 * container or to resolve its external id and key.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledRoomsCache<TNativeObject>
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledRoomId Store(TNativeObject container);

        ModelledRoomExtId ResolveToExtId(ModelledRoomId id);

        ModelledRoomKey ResolveToKey(ModelledRoomId id);

        TNativeObject Retrieve(ModelledRoomId id);

    }
}
