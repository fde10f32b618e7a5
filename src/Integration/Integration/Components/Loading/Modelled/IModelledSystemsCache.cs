/*
 * Cache of modelled systems; Store returns a ModelledSystemId, which is then used to retrieve the
 * container or to resolve its key and external id.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledSystemsCache<TNativeObject>
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledSystemId Store(TNativeObject container);

        ModelledSystemKey ResolveToKey(ModelledSystemId id);

        ModelledSystemExtId ResolveToExtID(ModelledSystemId id);

        TNativeObject Retrieve(ModelledSystemId id);

    }
}
