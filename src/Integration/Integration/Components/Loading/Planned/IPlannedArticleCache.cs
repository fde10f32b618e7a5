/*
 * Cache of planned articles. Store returns a PlannedArticleId, which is then used to retrieve the
 * container or to resolve its key and external id. Containers can also be fetched by planned
 * external id, or by ModelledArticleKey, which may match several; HasAnyInStorage checks either
 * kind before retrieval.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedArticleCache<TNativeObject> where TNativeObject : IPlannedArticleContainer
    {
        PlannedArticleId Store(TNativeObject container);

        TNativeObject Retrieve(PlannedArticleId internalID);

        TNativeObject Retrieve(PlannedArticleExtId extId);

        bool HasAnyInStorage(PlannedArticleExtId extId);

        bool HasAnyInStorage(ModelledArticleKey modelledKey);

        IEnumerable<TNativeObject> Retrieve(ModelledArticleKey modelledKey);

        PlannedArticleKey ResolveToKey(PlannedArticleId id);

        PlannedArticleExtId ResolveToExtID(PlannedArticleId id);
    }
}
