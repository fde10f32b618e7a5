/*
 * Lookup contract for modelled articles. It fetches by internal id or by external id wrapped in a
 * Result, finds related and linked articles, and resolves an id to a key or an external id.
 */
using System.Collections.Generic;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components
{
    public interface IModelledArticlesRepository
    {
        ModelledArticleRead GetByID(ModelledArticleId internalID);
        
        /// <summary>
        /// Each returned item pairs article info (Item) with the modelled instance id it relates to
        /// (RelatedTo).
        /// </summary>
        IEnumerable<IRelatedItem<ModelledArticleInfo, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instanceIDs);

        IEnumerable<IRelatedItem<ModelledArticleInfo, PlannedArticleId>> GetLinkedTo(IEnumerable<PlannedArticleId> plannedIds);

        Result<ModelledArticleInfo> GetByExtId(ModelledArticleExtId extId);

        ModelledArticleKey ResolveToKey(ModelledArticleId id);

        ModelledArticleExtId ResolveToExtId(ModelledArticleId id);
    }
}
