/*
 * Declares data access for modelled instances. It can fetch a native object by internal id and
 * look up instance info by external ids. It can also find instances related to systems, articles
 * or rooms, or linked to planned occurrences. Each batch query returns IRelatedItem values typed
 * by the kind of id that was passed in.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledInstancesRepository<out TNativeObject>
    {
        TNativeObject GetByID(ModelledInstanceId internalId);

        /// <summary>
        /// Returns ModelledInstanceInfo for each external id. The related and linked queries below
        /// return ModelledInstancesInfo instead.
        /// </summary>
        IEnumerable<IRelatedItem<ModelledInstanceInfo, ModelledInstanceExtId>> GetByExtIds(
            IEnumerable<ModelledInstanceExtId> extIds);

        /// <summary>
        /// The three GetRelatedTo overloads differ only in their id type, so which one runs is
        /// chosen by the static type of the ids passed in.
        /// </summary>
        IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledSystemId>> GetRelatedTo(
            IEnumerable<ModelledSystemId> systemIds);

        IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledArticleId>> GetRelatedTo(
            IEnumerable<ModelledArticleId> itemIds);

        IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledRoomId>> GetRelatedTo(
            IEnumerable<ModelledRoomId> roomIds);

        IEnumerable<IRelatedItem<ModelledInstancesInfo, PlannedOccurrenceId>> GetLinkedTo(
            IEnumerable<PlannedOccurrenceId> occurrenceIDs);

        /// <summary>
        /// The resolve methods mirror those on IModelledInstancesCache. The names differ in casing
        /// (ResolveToExtID) and for the article (ResolveToArticleExtId versus ResolveToArticleId).
        /// </summary>
        ModelledInstanceExtId ResolveToExtID(ModelledInstanceId id);
        ModelledInstanceKey ResolveToKey(ModelledInstanceId id);

        IReadOnlyCollection<ModelledSystemExtId> ResolveToSystemExtId(ModelledInstanceId id);
        ModelledArticleExtId ResolveToArticleExtId(ModelledInstanceId id);
        ModelledRoomExtId ResolveToRoomExtId(ModelledInstanceId id);
    }
}
