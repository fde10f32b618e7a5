/*
 * Declares data access for modelled systems: by internal id, by external ids, related to
 * instances, linked to planned systems, and resolving an id to its external id or key.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSystemsRepository<out TNative>
    {
        TNative GetByID(ModelledSystemId id);

        IEnumerable<ModelledSystemInfo> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds);

        /// <summary>
        /// Each instance id maps to an enumerable of system infos, because an instance can belong
        /// to several systems.
        /// </summary>
        IEnumerable<IRelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>> GetRelatedTo(
            IEnumerable<ModelledInstanceId> instances);

        IEnumerable<IRelatedItem<ModelledSystemInfo, PlannedSystemId>> GetLinkedTo(
            IEnumerable<PlannedSystemId> plannedSystemIds);

        ModelledSystemExtId ResolveToExtID(ModelledSystemId id);
        ModelledSystemKey ResolveToKey(ModelledSystemId id);

    }
}
