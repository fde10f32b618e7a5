/*
 * Lookup contract for modelled system info: selected systems, systems by external id, systems per
 * related instance, systems linked to planned systems, and resolving an id to its external id or
 * key.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components
{
    public interface IModelledSystemsRepository
    {
        IEnumerable<ModelledSystemInfo> GetSelected();

        IEnumerable<ModelledSystemInfo> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds);

        /// <summary>
        /// Unlike the other lookups, each instance id maps to a sequence of systems, so one item
        /// can carry several systems.
        /// </summary>
        IEnumerable<IRelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instances);

        IEnumerable<IRelatedItem<ModelledSystemInfo, PlannedSystemId>> GetLinkedTo(IEnumerable<PlannedSystemId> plannedSystemIds);
        
        ModelledSystemExtId ResolveToExtID(ModelledSystemId id);
        
        ModelledSystemKey ResolveToKey(ModelledSystemId id);
    }

    public interface IModelledSystemsRepository<out TNative> : IModelledSystemsRepository
    {
        TNative GetByID(ModelledSystemId id);
    }
}
