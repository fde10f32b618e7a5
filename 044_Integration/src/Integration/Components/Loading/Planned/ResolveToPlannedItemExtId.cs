using Integration.Components.Concepts;

namespace Integration.Components.Loading.Planned
{
    /// <summary>
    /// Resolves an internal planned article id to its external id.
    /// </summary>
    public delegate PlannedArticleExtId ResolveToPlannedItemExtId(PlannedArticleId id);
}
