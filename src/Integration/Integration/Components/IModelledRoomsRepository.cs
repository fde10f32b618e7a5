/*
 * Room lookups by the modelled instances they relate to and by the planned rooms they link to,
 * each item paired with that id. It also resolves a room id to its key.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components
{
    public interface IModelledRoomsRepository
    {
        IEnumerable<IRelatedItem<ModelledRoomInfo, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instanceIds);

        IEnumerable<IRelatedItem<ModelledRoomInfo, PlannedRoomId>> GetLinkedTo(IEnumerable<PlannedRoomId> plannedIds);

        ModelledRoomKey ResolveToKey(ModelledRoomId id);
    }
}
