/*
 * Cache of modelled instances built on ICacheBase, with ModelledInstanceKey as the main key and
 * PlannedOccurrenceKey as the other key, so instances can be found from planned occurrence keys.
 * Adds resolvers from an internal id, plus a lookup by article external id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledInstancesCache<TNativeObject>
        : ICacheBase<TNativeObject, ModelledInstanceId, ModelledInstanceExtId, ModelledInstanceKey, PlannedOccurrenceKey>
        where TNativeObject : class, IModelledInstanceContainer
    {
        ModelledInstanceKey ResolveToKey(ModelledInstanceId id);

        ModelledInstanceExtId ResolveToExtId(ModelledInstanceId id);

        ModelledArticleExtId ResolveToArticleId(ModelledInstanceId id);

        ModelledSystemExtId ResolveToSystemExtId(ModelledInstanceId id);

        IEnumerable<TNativeObject> GetFor(ModelledArticleExtId articleExtId);
    }
}
