using Integration.Components.Concepts;

namespace Integration.Components.Loading.Modelled
{
    /// <summary>
    /// Resolves an internal article id to its external id.
    /// </summary>
    public delegate ModelledArticleExtId ResolveToModelledItemExtId(ModelledArticleId id);
}
