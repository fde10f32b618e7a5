/*
 * Declares a cache of planned-system containers. Store yields a PlannedSystemId, which resolves to
 * the external id, a key or the stored object.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedSystemsCache<TNativeObject> where TNativeObject : class, IPlannedSystemContainer
    {
        IEnumerable<TNativeObject> Items { get; }

        PlannedSystemId Store(TNativeObject container);

        PlannedSystemExtId ResolveToExtID(PlannedSystemId id);

        /// <summary>
        /// The key depends on the Discipline as well as the id, so one system can have different
        /// keys per discipline.
        /// </summary>
        PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline);

        TNativeObject Retrieve(PlannedSystemId id);
    }
}
