/*
 * Declares loading of modelled-system containers by external ids, by planned system keys or from
 * one instance external id.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSystemsLoader<TNativeObject> where TNativeObject : IModelledSystemContainer
    {
        IEnumerable<TNativeObject> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds);

        /// <summary>
        /// Each planned key is paired with a Discipline, so the same key can be requested under
        /// different disciplines.
        /// </summary>
        IEnumerable<TNativeObject> GetByPlannedKeys(
            IEnumerable<Tuple<Discipline, PlannedSystemKey>> plannedSystemKeys);

        /// <summary>
        /// Each container comes back paired with a bool.
        /// </summary>
        IEnumerable<Tuple<TNativeObject, bool>> GetByInstanceExtId(ModelledInstanceExtId instance);
    }
}
