/*
 * Declares data access for planned articles: by internal id or filter, related to occurrences,
 * linked to modelled articles, and resolving an id to its key or external id.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedArticlesRepository<out TNative>
    {
        TNative GetByID(PlannedArticleId internalID);
        IEnumerable<PlannedArticleInfo> GetByDbFilter(DbFilter filter);
        IEnumerable<IRelatedItem<PlannedArticleInfo, PlannedOccurrenceId>> GetRelatedTo(
            IEnumerable<PlannedOccurrenceId> occurrenceIds);

        IEnumerable<IRelatedItem<PlannedArticleInfo, ModelledArticleId>> GetLinkedTo(IEnumerable<ModelledArticleId> modelledIds);
        PlannedArticleKey ResolveToKey(PlannedArticleId id);
        PlannedArticleExtId ResolveToExtId(PlannedArticleId id);

        /// <summary>
        /// Unlike GetByDbFilter, which yields info records, this returns native containers for a
        /// filter.
        /// </summary>
        IEnumerable<TNative> GetContainersByDbFilter(DbFilter filter);
    }
}
