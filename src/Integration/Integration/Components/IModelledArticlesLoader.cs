/*
 * Loads native article containers for a set of external ids. The loader is covariant, so a loader
 * of a derived container can be used where a loader of its base is expected.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Loading.Modelled;

namespace Integration.Concepts.Components
{
    public interface IModelledArticlesLoader<out TNativeObject>
    where TNativeObject : IModelledArticleContainer
    {
        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleExtId> externalIds);
    }
}
