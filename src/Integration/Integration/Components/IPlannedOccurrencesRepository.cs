/*
 * Lookup contract for planned occurrences: by internal id or by external ids, per related system
 * or article, per linked modelled instance, and resolving an id to a key or to a system, article
 * or room external id. GetSystemMemberships pairs each occurrence id with its systems, each system
 * carrying a bool.
 */
using System.Collections.Generic;
using Infrastructure.Framework.Occurrences;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedOccurrencesRepository
    {
        PlannedOccurrenceRead GetByID(PlannedOccurrenceId internalId);

        IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedSystemId>> GetRelatedTo(IEnumerable<PlannedSystemId> systemIds);

        /// <summary>
        /// Returns the singular PlannedOccurrenceInfo per instance, while the system and article
        /// lookups return the plural info type.
        /// </summary>
        IEnumerable<IRelatedItem<PlannedOccurrenceInfo, ModelledInstanceId>> GetLinkedTo(IEnumerable<ModelledInstanceId> instanceIds);

        IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedArticleId>> GetRelatedTo(IEnumerable<PlannedArticleId> itemIds);

        PlannedOccurrenceKey ResolveToKey(PlannedOccurrenceId id);

        PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id);

        PlannedArticleExtId ResolveToArticleId(PlannedOccurrenceId id);

        PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id);

        IEnumerable<IRelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>> 
            GetByExtIds(IEnumerable<PlannedOccurrenceExtId> extIds);

        IEnumerable<System.Tuple<PlannedOccurrenceId, IEnumerable<System.Tuple<PlannedSystemExtId, bool>>>> GetSystemMemberships(
            IEnumerable<PlannedOccurrenceId> internalIdOrEmptyEntries);
    }

    /// <summary>
    /// The generic GetByID has the same parameter type as the base one, so an implementing class
    /// has to implement one of the two explicitly.
    /// </summary>
    public interface IPlannedOccurrencesRepository<out TNative> : IPlannedOccurrencesRepository
    {
        TNative GetByID(PlannedOccurrenceId internalId);
    }
}
