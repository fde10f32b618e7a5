using System;
using System.Collections.Generic;
using Integration.Components.Concepts;
using Integration.Components.Loading.Modelled;

namespace Integration.Components
{
    public interface IModelledSystemsLoader<TNativeObject>
        where TNativeObject : IModelledSystemContainer
    {
        IEnumerable<TNativeObject> GetSelectedSystems();

        IEnumerable<TNativeObject> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds);
        /// <summary>
        /// One instance can yield several systems, each paired with its own bool flag.
        /// </summary>
        IEnumerable<Tuple<TNativeObject, bool>> GetByInstanceExtId(ModelledInstanceExtId instance);
    }
}
