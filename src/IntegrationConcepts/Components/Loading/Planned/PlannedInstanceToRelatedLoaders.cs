/*
 * Declares resolver delegates that map planned article and room internal ids to their external
 * ids.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public delegate PlannedArticleExtId ResolveToPlannedItemExtId(PlannedArticleId id);
    public delegate PlannedRoomExtId ResolveToPlannedRoomExtId(PlannedRoomId id);
}
