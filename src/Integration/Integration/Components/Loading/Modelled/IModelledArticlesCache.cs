/*
 * Cache of modelled articles. Store returns a ModelledArticleId, which is then used to retrieve
 * the container or to resolve its key or external id. Items enumerates the cached entries.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledArticlesCache<TNativeObject> where TNativeObject : IModelledArticleContainer
    {
        IEnumerable<TNativeObject> Items { get; }

        ModelledArticleId Store(TNativeObject container);

        TNativeObject Retrieve(ModelledArticleId internalID);

        ModelledArticleKey ResolveToKey(ModelledArticleId id);

        ModelledArticleExtId ResolveToExtId(ModelledArticleId id);
    }
}
