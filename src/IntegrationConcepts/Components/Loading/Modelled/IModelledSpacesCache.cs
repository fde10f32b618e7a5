/*
 * Declares a cache of modelled-space containers keyed by ModelledSpaceId. The ids resolve to the
 * room external-id and room key types, since spaces have none of their own.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSpacesCache<TNativeObject> where TNativeObject : class
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledSpaceId Store(TNativeObject container);
        ModelledRoomExtId ResolveToExtId(ModelledSpaceId id);
        ModelledRoomKey ResolveToKey(ModelledSpaceId id);
        TNativeObject Retrieve(ModelledSpaceId id);
    }
}
