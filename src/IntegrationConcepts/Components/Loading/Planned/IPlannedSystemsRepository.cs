/*
 * Declares data access for planned systems: by id or filter, linked to modelled systems, related
 * to occurrences, by external ids, and resolving ids.
 */
using System;
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedSystemsRepository<out TNative>
    {
        TNative GetByID(PlannedSystemId internalId);

        IEnumerable<TNative> GetByFilter(
            DbFilter filter,
            Discipline discipline,
            IAttributeConfigurationExtended config);

        /// <summary>
        /// Each linked system info is paired with a Maybe of an occurrence external id, so a system
        /// can come back without an occurrence.
        /// </summary>
        IEnumerable<IRelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, ModelledSystemId>> GetLinkedTo(
            IEnumerable<ModelledSystemId> modelledSystemIds);

        IEnumerable<IRelatedItem<PlannedSystemInfo, PlannedOccurrenceId>> GetRelatedTo(
            IEnumerable<PlannedOccurrenceId> occurrences);

        /// <summary>
        /// Same result shape as GetLinkedTo, but keyed by the planned system external ids that were
        /// passed in.
        /// </summary>
        IEnumerable<IRelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, PlannedSystemExtId>>
            GetByExtIds(IEnumerable<PlannedSystemExtId> externalIdOrEmptyEntries);

        PlannedSystemExtId ResolveToExtId(PlannedSystemId id);

        /// <summary>
        /// Needs a Discipline, matching IPlannedSystemsCache.ResolveToKey and the
        /// ResolveToPlannedSystemKey delegate.
        /// </summary>
        PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline);
    }
}
