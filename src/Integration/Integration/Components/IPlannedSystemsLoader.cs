/*
 * Covariant loader of native planned systems, either by modelled system keys within one discipline
 * or by planned system external ids.
 */
using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Loading.Planned;

namespace Integration.Concepts.Components
{
    public interface IPlannedSystemsLoader<out TNativeObject>
    {
        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<ModelledSystemKey> keys, Discipline discipline);

        IEnumerable<TNativeObject> FetchByExtIds(IEnumerable<PlannedSystemExtId> extIDs);

    }
}
