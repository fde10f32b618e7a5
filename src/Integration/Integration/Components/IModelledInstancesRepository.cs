/*
 * Lookup contract for modelled instances: by internal or external id, by the systems or articles
 * they relate to, and by the planned occurrences they link to. It also resolves an internal id to
 * its external id, key, system external id or article external id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledInstancesRepository
    {
        ModelledInstanceRead GetByID(ModelledInstanceId internaID);
        IEnumerable<IRelatedItem<ModelledInstanceInfo, ModelledInstanceExtId>> GetByExtIds(IEnumerable<ModelledInstanceExtId> extIds);

        /// <summary>
        /// Returns the plural ModelledInstancesInfo per system id, unlike the singular info that
        /// GetByExtIds returns.
        /// </summary>
        IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledSystemId>> GetRelatedTo(IEnumerable<ModelledSystemId> systemIds);

        IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledArticleId>> GetRelatedTo(IEnumerable<ModelledArticleId> itemIds);

        IEnumerable<IRelatedItem<ModelledInstancesInfo, PlannedOccurrenceId>> GetLinkedTo(IEnumerable<PlannedOccurrenceId> occurrenceIDs);

        ModelledInstanceExtId ResolveToExtID(ModelledInstanceId id);
        
        ModelledInstanceKey ResolveToKey(ModelledInstanceId id);

        ModelledSystemExtId ResolveToSystemExtId(ModelledInstanceId id);

        ModelledArticleExtId ResolveToArticleExtId(ModelledInstanceId id);
    }

    public interface IModelledInstancesRepository<out TNativeObject> : IModelledInstancesRepository
    {
        /// <summary>
        /// Hides the base GetByID, which takes the same parameter, so an implementing class has to
        /// implement one of the two explicitly.
        /// </summary>
        TNativeObject GetByID(ModelledInstanceId internalID);
    }
}
