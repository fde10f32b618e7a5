using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    /// <summary>
    /// Specializes a memory cache to only contains entities that holds all information about the occurrence.
    /// </summary>
    /// <typeparam name="TNativeObject">Specialization that will be used to store data read from anywhere.</typeparam>
    public class PlannedOccurrencesCache<TNativeObject> : CacheBase<TNativeObject, PlannedOccurrenceId, PlannedOccurrenceExtId, PlannedOccurrenceKey, ModelledInstanceKey>,
        IPlannedOccurrencesCache<TNativeObject>
        where TNativeObject : class, IPlannedOccurrenceContainer
    {
        /// <inheritdoc/>
        public IReadOnlyList<PlannedOccurrenceKey> ResolveToKey(PlannedOccurrenceId id)
        {
            // resolve the container from the id
            if (!TryGetById(id, out var container))
            {
                // An unknown id yields a one-element list holding the empty key rather than an
                // empty list, so callers always receive at least one entry.
                return new[] { PlannedOccurrenceKey.Empty };
            }

            // Get the keys
            return container.Keys;
        }

        /// <inheritdoc/>
        public PlannedOccurrenceExtId ResolveToExtId(PlannedOccurrenceId internalId)
        {
            // resolve the container from the internal id
            if (!TryGetById(internalId, out var container))
            {
                // Unknown ids resolve to the empty external id instead of failing.
                return PlannedOccurrenceExtId.Empty;
            }

            // Get external id
            return container.ExtID;
        }

        /// <inheritdoc/>
        public PlannedArticleExtId ResolveToArticleExtId(PlannedOccurrenceId internalId)
        {
            // resolve the container from the internal id
            if (!TryGetById(internalId, out var container))
            {
                return PlannedArticleExtId.Empty;
            }

            // Get external id
            return container.ArticleExtId;
        }

        /// <inheritdoc/>
        public PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id)
        {
            // resolve the container from the id
            if (!TryGetById(id, out var container))
            {
                return PlannedRoomExtId.Empty;
            }

            // Get the room external id
            return container.RoomExtId;
        }

        /// <inheritdoc/>
        public PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id)
        {
            // resolve the container from the id
            if (!TryGetById(id, out var container))
            {
                return PlannedSystemExtId.Empty;
            }

            // Get the system external id
            return container.SystemExtId;
        }

        public void MarkOccurrenceForReload(PlannedOccurrenceId id)
        {
            // Adding an id already marked leaves the set unchanged.
            storageToReload.Add(id);
        }

        public void Reload(IPlannedOccurrencesLoader<TNativeObject, SystemOccurrenceMap> loader)
        {
            // The ext ids are produced lazily, so each marked id is resolved against the cache
            // only when the loader enumerates the sequence, not at this point.
            IEnumerable<PlannedOccurrenceExtId> extIds = storageToReload.Select(id =>
            {
                return ResolveToExtId(id);
            });
            foreach (var readData in loader.FetchByExtIds(extIds))
            {
                // Each entry returned by the loader goes back into the cache through the base
                // Store.
                Store(readData);
            }
        }

        /// <inheritdoc/>
        protected override PlannedOccurrenceKey ConvertKey(ModelledInstanceKey otherKey)
        {
            // The modelled instance key and the planned occurrence key share the same underlying
            // value; only the wrapper type changes.
            return new PlannedOccurrenceKey(otherKey.Value);
        }

        /// <inheritdoc/>
        protected override PlannedOccurrenceExtId GetExtId(TNativeObject container)
        {
            return container.ExtID;
        }

        /// <inheritdoc/>
        protected override IList<PlannedOccurrenceKey> GetKey(TNativeObject container)
        {
            // The base cache expects an IList, so the container's keys are handed over as a list.
            return container.Keys.AsList();
        }

        /// <summary>
        /// A set, so marking the same occurrence several times queues it for reload only once.
        /// </summary>
        private readonly HashSet<PlannedOccurrenceId> storageToReload = new HashSet<PlannedOccurrenceId>();
    }
}
