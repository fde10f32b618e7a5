using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Integration.Components.Concepts;
using Integration.Components.Loading.Planned;

namespace Integration.Components
{
    public interface IPlannedSystemsLoader<out TNativeObject>
    {
        /// <summary>
        /// Needs a discipline alongside the keys, as ResolveToKey in the repository does.
        /// </summary>
        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<ModelledSystemKey> keys, Discipline discipline);

        IEnumerable<TNativeObject> FetchByExtIds(IEnumerable<PlannedSystemExtId> extIDs);

    }
}
