/*
 * Cache of planned occurrences built on ICacheBase, with PlannedOccurrenceKey as the main key and
 * ModelledInstanceKey as the other key. This is the mirror of IModelledInstancesCache, with the
 * two key types swapped, so occurrences can be found from modelled instance keys. Adds resolvers
 * from an internal id to the key, the external id, and the article, room and system external ids.
 */
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrencesCache<TNativeObject>
        : ICacheBase<TNativeObject, PlannedOccurrenceId, PlannedOccurrenceExtId, PlannedOccurrenceKey, ModelledInstanceKey>
            where TNativeObject: class, IPlannedOccurrenceContainer
    {
        PlannedOccurrenceKey ResolveToKey(PlannedOccurrenceId internalId);

        PlannedOccurrenceExtId ResolveToExtId(PlannedOccurrenceId internalId);

        PlannedArticleExtId ResolveToArticleExtId(PlannedOccurrenceId internalId);

        PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id);

        PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id);
    }
}
