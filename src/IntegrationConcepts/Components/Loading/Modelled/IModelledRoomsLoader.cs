/*
 * Declares loading of modelled-room containers by planned-room keys, by room external ids, or
 * through the instances they belong to.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledRoomsLoader<TNativeObject> where TNativeObject : IModelledRoomContainer
    {
        /// <summary>
        /// Each result pairs an instance external id with a Maybe of a room container, so a
        /// requested instance can come back without a room.
        /// </summary>
        IEnumerable<Tuple<ModelledInstanceExtId, Maybe<TNativeObject>>> LoadByInstExtIds(
            IEnumerable<ModelledInstanceExtId> instanceIds);

        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<PlannedRoomKey> keys);

        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledRoomExtId> extIds);
    }
}
