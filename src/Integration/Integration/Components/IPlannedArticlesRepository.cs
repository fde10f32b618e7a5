/*
 * Lookup contract for planned articles that mirrors the modelled one. It fetches by internal id or
 * by external id as a Result, finds articles related to planned occurrences or linked to modelled
 * articles, and resolves an id to a key or an external id.
 */
using System.Collections.Generic;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedArticlesRepository
    {
        PlannedArticleRead GetByID(PlannedArticleId internalID);

        Result<PlannedArticleInfo> GetByExtId(PlannedArticleExtId extId);

        IEnumerable<IRelatedItem<PlannedArticleInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrenceIds);

        IEnumerable<IRelatedItem<PlannedArticleInfo, ModelledArticleId>> GetLinkedTo(IEnumerable<ModelledArticleId> modelledIds);

        PlannedArticleKey ResolveToKey(PlannedArticleId id);

        PlannedArticleExtId ResolveToExtId(PlannedArticleId id);
    }

    /// <summary>
    /// The generic GetByID has the same parameter type as the base one, so an implementing class
    /// has to implement one of the two explicitly.
    /// </summary>
    public interface IPlannedArticlesRepository<out TNative> : IPlannedArticlesRepository
    {
        TNative GetByID(PlannedArticleId internalID);
    }
}
