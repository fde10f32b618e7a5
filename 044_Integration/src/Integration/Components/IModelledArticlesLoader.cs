using System.Collections.Generic;
using Integration.Components.Loading.Modelled;

namespace Integration.Components
{
    /// <summary>
    /// The 'out' makes it covariant, so a loader of a derived container fits where a base one is
    /// expected.
    /// </summary>
    public interface IModelledArticlesLoader<out TNativeObject>
    where TNativeObject : IModelledArticleContainer
    {
        IEnumerable<TNativeObject> LoadBy(IEnumerable<ModelledArticleExtId> externalIds);
    }
}
