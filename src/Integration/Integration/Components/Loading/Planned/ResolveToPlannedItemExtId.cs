/*
 * Same signature as IPlannedArticleCache.ResolveToExtID, so that method can be passed as this
 * delegate.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public delegate PlannedArticleExtId ResolveToPlannedItemExtId(PlannedArticleId id);
}
