/*
 * Loads native system containers: the selected ones, those that match given external ids, and
 * those for one instance external id, each of these last paired with a bool.
 */
using System;
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Loading.Modelled;

namespace Integration.Concepts.Components
{
    public interface IModelledSystemsLoader<TNativeObject>
        where TNativeObject : IModelledSystemContainer
    {
        IEnumerable<TNativeObject> GetSelectedSystems();

        IEnumerable<TNativeObject> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds);
        IEnumerable<Tuple<TNativeObject, bool>> GetByInstanceExtId(ModelledInstanceExtId instance);
    }
}
