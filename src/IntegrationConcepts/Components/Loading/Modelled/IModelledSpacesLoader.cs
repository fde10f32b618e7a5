/*
 * Declares loading of modelled-space containers, either through instance external ids, as Maybe
 * results, or by planned-room keys. It mirrors the rooms loader but has no load by external id.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSpacesLoader<TNativeObject> where TNativeObject : IModelledSpaceContainer
    {
        IEnumerable<Tuple<ModelledInstanceExtId, Maybe<TNativeObject>>> LoadByInstExtIds(
            IEnumerable<ModelledInstanceExtId> instanceIds);

        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<PlannedRoomKey> keys);
    }
}
