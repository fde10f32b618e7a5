/*
 * Declares a cache for modelled-instance containers. It builds on ICacheBase, using
 * ModelledInstanceId, ModelledInstanceExtId, ModelledInstanceKey and PlannedOccurrenceKey as type
 * arguments. The resolve methods turn an internal id into its key, external id, article, room and
 * system external ids. The GetFor overloads return the containers held for one article, system or
 * room external id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledInstancesCache<TNativeObject> :
        ICacheBase<
            TNativeObject,
            ModelledInstanceId,
            ModelledInstanceExtId,
            ModelledInstanceKey,
            PlannedOccurrenceKey
        >
        where TNativeObject : class, IModelledInstanceContainer
    {
        ModelledInstanceKey ResolveToKey(ModelledInstanceId id);
        ModelledInstanceExtId ResolveToExtId(ModelledInstanceId id);
        ModelledArticleExtId ResolveToArticleId(ModelledInstanceId id);
        ModelledRoomExtId ResolveToRoomExtId(ModelledInstanceId id);
        /// <summary>
        /// An instance can resolve to several system external ids, so this returns a read-only
        /// collection rather than a single id.
        /// </summary>
        IReadOnlyCollection<ModelledSystemExtId> ResolveToSystemExtId(ModelledInstanceId id);

        IEnumerable<TNativeObject> GetFor(ModelledArticleExtId articleExtId);
        IEnumerable<TNativeObject> GetFor(ModelledSystemExtId modelledSystemExtId);
        IEnumerable<TNativeObject> GetFor(ModelledRoomExtId articleExtId);
    }
}
