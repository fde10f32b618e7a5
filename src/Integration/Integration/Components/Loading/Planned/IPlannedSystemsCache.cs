/*
 * Cache of planned systems; because a system key depends on discipline, ResolveToKey takes a
 * Discipline along with the PlannedSystemId returned by Store.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedSystemsCache<TNativeObject> where TNativeObject : class, IPlannedSystemContainer
    {
        IEnumerable<TNativeObject> Items { get; }

        PlannedSystemId Store(TNativeObject container);

        PlannedSystemExtId ResolveToExtID(PlannedSystemId id);

        PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline);
        
        TNativeObject Retrieve(PlannedSystemId id);
    }
}
