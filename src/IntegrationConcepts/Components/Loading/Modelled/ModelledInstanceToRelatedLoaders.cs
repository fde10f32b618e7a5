/*
 * Declares resolver delegates that turn modelled internal ids into external ids, so callers can
 * pass cache or repository methods as plain functions.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate ModelledInstanceExtId ResolveToModelledInstanceExtId(ModelledInstanceId instanceId);
    public delegate ModelledArticleExtId ResolveToModelledItemExtId(ModelledArticleId id);
    public delegate ModelledRoomExtId ResolveToModelledRoomExtId(ModelledRoomId id);
    /// <summary>
    /// Matches ResolveToSystemExtId on the instance cache and repository: one instance may yield
    /// several system external ids.
    /// </summary>
    public delegate System.Collections.Generic.IReadOnlyCollection<ModelledSystemExtId>
        ResolveToModelledSystemExtId(ModelledInstanceId instanceId);

    /// <summary>
    /// Unlike the other resolvers, the planned system key depends on a Discipline as well as the
    /// id.
    /// </summary>
    public delegate PlannedSystemKey ResolveToPlannedSystemKey(PlannedSystemId internalId, Discipline discipline);
}
