/*
 * Cache of modelled spaces keyed by ModelledSpaceId; its resolvers return room external id and
 * room key types.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSpacesCache<TNativeObject>
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledSpaceId Store(TNativeObject container);

        ModelledRoomExtId ResolveToExtId(ModelledSpaceId id);

        ModelledRoomKey ResolveToKey(ModelledSpaceId id);

        TNativeObject Retrieve(ModelledSpaceId id);

    }
}
