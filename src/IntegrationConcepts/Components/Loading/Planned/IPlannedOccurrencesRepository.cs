/*
 * Declares data access for planned occurrences. It covers lookup by id and external ids, and
 * queries related to systems, articles or rooms or linked to modelled instances. It also resolves
 * ids to keys and to system, article or room external ids, and manages the repository's occurrence
 * cache with a mark-then-reload pair.
 */
using System;
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrencesRepository<out TNative>
    {
        TNative GetByID(PlannedOccurrenceId internalId);

        /// <summary>
        /// Works with ReloadOccurrenceCache: this marks a single id, while ReloadOccurrenceCache
        /// takes no arguments.
        /// </summary>
        void MarkOccurrenceForReload(PlannedOccurrenceId plannedOccurrenceId);

        void ReloadOccurrenceCache();
        
        IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedSystemId>> GetRelatedTo(
            IEnumerable<PlannedSystemId> systemIds);

        /// <summary>
        /// The link to modelled instances returns a single PlannedOccurrenceInfo for each instance
        /// id, while the related-to queries return the plural PlannedOccurrencesInfo.
        /// </summary>
        IEnumerable<IRelatedItem<PlannedOccurrenceInfo, ModelledInstanceId>> GetLinkedTo(
            IEnumerable<ModelledInstanceId> instanceIds);

        IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedArticleId>> GetRelatedTo(
            IEnumerable<PlannedArticleId> itemIds);

        IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedRoomId>> GetRelatedTo(
            IEnumerable<PlannedRoomId> roomIds);

        /// <summary>
        /// As in IPlannedOccurrencesCache, one occurrence id resolves to a read-only list of keys.
        /// </summary>
        IReadOnlyList<PlannedOccurrenceKey> ResolveToKey(PlannedOccurrenceId id);

        PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id);
        PlannedArticleExtId ResolveToArticleId(PlannedOccurrenceId id);
        PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id);

        IEnumerable<IRelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>> GetByExtIds(IEnumerable<PlannedOccurrenceExtId> extIds);

        /// <summary>
        /// For each occurrence id, returns a sequence of system external ids, each paired with a
        /// bool.
        /// </summary>
        IEnumerable<Tuple<
            PlannedOccurrenceId,
            IEnumerable<Tuple<PlannedSystemExtId, bool>>>> GetSystemMemberships(
            IEnumerable<PlannedOccurrenceId> internalIdOrEmptyEntries);
    }
}
