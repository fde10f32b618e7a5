/*
 * Declares a cache of planned-occurrence containers on top of ICacheBase, with ModelledInstanceKey
 * as the counterpart key. It resolves an occurrence id to its keys and to its article, room and
 * system external ids. It can also mark occurrences for reload and reload them through a loader.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrencesCache<TNativeObject> : ICacheBase<
        TNativeObject,
        PlannedOccurrenceId,
        PlannedOccurrenceExtId,
        PlannedOccurrenceKey,
        ModelledInstanceKey>
        where TNativeObject : class, IPlannedOccurrenceContainer
    {
        /// <summary>
        /// An occurrence resolves to a read-only list of keys, not a single key.
        /// </summary>
        IReadOnlyList<PlannedOccurrenceKey> ResolveToKey(PlannedOccurrenceId id);
        PlannedOccurrenceExtId ResolveToExtId(PlannedOccurrenceId internalId);
        PlannedArticleExtId ResolveToArticleExtId(PlannedOccurrenceId internalId);
        PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id);
        PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id);
        void MarkOccurrenceForReload(PlannedOccurrenceId id);
        /// <summary>
        /// The loader must produce Domain.SystemOccurrenceMap relationship objects.
        /// </summary>
        void Reload(Loading.Planned.IPlannedOccurrencesLoader<TNativeObject, Domain.SystemOccurrenceMap> loader);
    }
}
