/*
 * Space lookups by related modelled instances and by linked planned rooms, each item paired with
 * that id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components
{
    public interface IModelledSpacesRepository
    {
        IEnumerable<IRelatedItem<ModelledSpaceInfo, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instanceIds);

        IEnumerable<IRelatedItem<ModelledSpaceInfo, PlannedRoomId>> GetLinkedTo(IEnumerable<PlannedRoomId> plannedIds);

        /// <summary>
        /// Resolving a space id yields a ModelledRoomKey, the same key type that rooms use.
        /// </summary>
        ModelledRoomKey ResolveToKey(ModelledSpaceId spaceId);
    }
}
