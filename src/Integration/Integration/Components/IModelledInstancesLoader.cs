/*
 * Covariant loader of native instance containers that reaches them four ways: by system id string,
 * by planned occurrence keys, by modelled instance external ids, or by an article external id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Loading.Modelled;

namespace Integration.Concepts.Components
{
    public interface IModelledInstancesLoader<out TNativeObject>
    where TNativeObject : IModelledInstanceContainer
    {
        IEnumerable<TNativeObject> GetFromSystem(string systemId);

        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<PlannedOccurrenceKey> keys);

        IEnumerable<TNativeObject> LoadByExtIds(IEnumerable<ModelledInstanceExtId> extIds);

        IEnumerable<TNativeObject> GetFromItem(ModelledArticleExtId itemId);
    }
}
