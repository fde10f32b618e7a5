/*
 * Declares how modelled-instance containers are fetched: singly by system, article or room
 * external id, or in batches by planned-occurrence keys or instance external ids. Because of the
 * out variance, a loader of a derived container type can be used where a loader of a base type is
 * expected.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledInstancesLoader<out TNativeObject>
        where TNativeObject : IModelledInstanceContainer
    {
        IEnumerable<TNativeObject> GetFromSystem(ModelledSystemExtId modelledSystemExtId);

        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<PlannedOccurrenceKey> plannedOccurrenceKeys);

        IEnumerable<TNativeObject> LoadByExtIds(IEnumerable<ModelledInstanceExtId> extIds);

        IEnumerable<TNativeObject> GetFromItem(ModelledArticleExtId itemId);
        IEnumerable<TNativeObject> GetFromRoom(ModelledRoomExtId roomExtId);
    }
}
