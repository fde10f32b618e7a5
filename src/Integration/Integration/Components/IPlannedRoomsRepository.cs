/*
 * Lookup contract for planned rooms: related to planned occurrences, linked to modelled rooms or
 * to modelled spaces, fetched by id, and resolved to keys.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IPlannedRoomsRepository
    {
        IEnumerable<IRelatedItem<PlannedRoomInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrenceIds);

        IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledRoomId>> GetLinkedTo(IEnumerable<ModelledRoomId> modelledIds);

        IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledSpaceId>> GetLinkedTo(IEnumerable<ModelledSpaceId> modelledIds);

        PlannedRoomRead GetByID(PlannedRoomId id);

        /// <summary>
        /// Resolves one room id to a pair of PlannedRoomKey values, not to a single key as the
        /// other repositories do.
        /// </summary>
        Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id);
    }

    public interface IPlannedRoomsRepository<out TNative> : IPlannedRoomsRepository
    {
        TNative GetByID(PlannedRoomId internalId);
    }
}
