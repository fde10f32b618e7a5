/*
 * Same signature as IModelledArticlesCache.ResolveToExtId, so that method can be passed as this
 * delegate.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate ModelledArticleExtId ResolveToModelledItemExtId(ModelledArticleId id);
}
