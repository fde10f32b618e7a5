/*
 * Declares data access for planned rooms: by id or filter, related to occurrences, linked to
 * modelled rooms or spaces, and resolving ids to keys or external ids.
 */
using System;
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedRoomsRepository<out TNative>
    {
        TNative GetByID(PlannedRoomId internalId);
        IEnumerable<PlannedRoomInfo> GetByDbFilter(DbFilter filter);

        IEnumerable<IRelatedItem<PlannedRoomInfo, PlannedOccurrenceId>> GetRelatedTo(
            IEnumerable<PlannedOccurrenceId> occurrenceIds);
        
        /// <summary>
        /// The two GetLinkedTo overloads are chosen by id type: ModelledRoomId or ModelledSpaceId.
        /// </summary>
        IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledRoomId>> GetLinkedTo(IEnumerable<ModelledRoomId> modelledIds);
        IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledSpaceId>> GetLinkedTo(IEnumerable<ModelledSpaceId> modelledIds);
        
        Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id);
        PlannedRoomExtId ResolveToExtId(PlannedRoomId id);
    }
}
