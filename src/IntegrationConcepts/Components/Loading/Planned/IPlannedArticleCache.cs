/*
 * Declares a cache of planned-article containers. Store yields a PlannedArticleId, which resolves
 * to the key, the external id or the stored object. Lookups by external id and by modelled article
 * key are also available.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedArticleCache<TNativeObject> where TNativeObject : IPlannedArticleContainer
    {
        PlannedArticleId Store(TNativeObject container);
        TNativeObject Retrieve(PlannedArticleId internalId);
        TNativeObject Retrieve(PlannedArticleExtId extId);
        bool HasAnyInStorage(PlannedArticleExtId extId);

        /// <summary>
        /// Lookups by modelled key are plural: one modelled article key can match several planned
        /// article containers.
        /// </summary>
        bool HasAnyInStorage(ModelledArticleKey modelledKey);
        IEnumerable<TNativeObject> Retrieve(ModelledArticleKey modelledKey);
        PlannedArticleKey ResolveToKey(PlannedArticleId id);
        PlannedArticleExtId ResolveToExtID(PlannedArticleId id);
    }
}
