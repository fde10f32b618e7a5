/*
 * Lookup contract for planned systems: linked to modelled systems, related to planned occurrences,
 * by external ids, and by internal id. It also resolves an id to an external id, or to a key for a
 * given discipline.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedSystemsRepository
    {
        /// <summary>
        /// Each linked system comes with a Maybe of a planned occurrence external id, the same
        /// pairing that GetByExtIds returns.
        /// </summary>
        IEnumerable<IRelatedItem<System.Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, ModelledSystemId>> GetLinkedTo(IEnumerable<ModelledSystemId> modelledSystemIds);

        IEnumerable<IRelatedItem<PlannedSystemInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrences);

        IEnumerable<IRelatedItem<System.Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, PlannedSystemExtId>> GetByExtIds(IEnumerable<PlannedSystemExtId> externalIdOrEmptyEntries);

        PlannedSystemRead GetByID(PlannedSystemId systemId);

        PlannedSystemExtId ResolveToExtId(PlannedSystemId id);

        PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline);
    }

    public interface IPlannedSystemsRepository<out TNative> : IPlannedSystemsRepository
    {
        TNative GetByID(PlannedSystemId internalId);
    }
}
