/*
 * Serves planned rooms by combining a cache of native objects with a loader that fetches the ones
 * the cache lacks. The ids handed to callers are the values returned by cache.Store. Lookups by
 * occurrence, modelled room or modelled space follow the same steps. First, each input id is
 * mapped to an external id or key through an injected function. Next, the cache is searched, and
 * only the keys still unresolved are fetched in one batched loader call. Finally, one result is
 * produced per input id, marked Existing or NotFound, so callers can pair each answer with its
 * request.
 */
using Infrastructure.ORM;
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedRoomsRepository<TNativeObject> : IPlannedRoomsRepository<TNativeObject> where TNativeObject : class, IPlannedRoomContainer
    {
        #region private fields ...

        private readonly IPlannedRoomsCache<TNativeObject> cache;
        private readonly IPlannedRoomsLoader<TNativeObject> loader;
        /// <summary>
        /// These caller-supplied mappings may return an empty value. An empty value means the input
        /// has no counterpart, and that input is reported as not found without reaching the loader.
        /// </summary>
        private readonly Func<PlannedOccurrenceId, PlannedRoomExtId> resolveToExtIdFunc;
        private readonly Func<ModelledRoomId, ModelledRoomKey> resolveRoomToKeyFunc;
        private readonly Func<ModelledSpaceId, ModelledRoomKey> resolveSpaceToKeyFunc;

        #endregion

        public PlannedRoomsRepository(IPlannedRoomsCache<TNativeObject> cache, IPlannedRoomsLoader<TNativeObject> loader, Func<PlannedOccurrenceId, PlannedRoomExtId> resolveToExtIdFunc, Func<ModelledRoomId, ModelledRoomKey> resolveRoomToKeyFunc, Func<ModelledSpaceId, ModelledRoomKey> resolveSpaceToKeyFunc)
        {
            this.cache = cache;
            this.loader = loader;
            this.resolveToExtIdFunc = resolveToExtIdFunc;
            this.resolveRoomToKeyFunc = resolveRoomToKeyFunc;
            this.resolveSpaceToKeyFunc = resolveSpaceToKeyFunc;
        }

        /// <summary>
        /// This is an iterator, so the loader runs only when the result is enumerated. Each
        /// enumeration calls the loader again and calls cache.Store again for every object.
        /// </summary>
        public IEnumerable<PlannedRoomInfo> GetByDbFilter(DbFilter filter)
        {
            var modeRooms = loader.LoadBy(filter);
            foreach (var modelRm in modeRooms)
                yield return new PlannedRoomInfo
                {
                    Id = cache.Store(modelRm),
                    Description = modelRm.Description,
                    Status = RequestStatus.Existing,
                };
        }

        /// <summary>
        /// Answered from the cache alone; the loader is not consulted.
        /// </summary>
        public PlannedRoomExtId ResolveToExtId(PlannedRoomId id)
        {
            return cache.ResolveToExtID(id);
        }

        public IEnumerable<IRelatedItem<PlannedRoomInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrenceIds)
        {
            // ToList makes each resolver call run once per input id. An empty external id never
            // matches anything in the cache, so its model stays null.
            var resolved = (from x in occurrenceIds select new { id = x, extId = resolveToExtIdFunc(x) })
                .Select(o=> new
                {
                    o.id, o.extId,
                    loaded = (!o.extId.IsEmpty() && cache.Items.Any(r=>r.ExtID.Equals(o.extId))),
                    model=(o.extId.IsEmpty() ? null : cache.Items.FirstOrDefault(r => r.ExtID.Equals(o.extId)))
                })
                .ToList();
            // Only ids that are neither cached nor empty go to the loader. Duplicates are not
            // removed, so one external id can appear more than once in the list.
            var extIds = (from t in resolved where !t.loaded && !t.extId.IsEmpty() select t.extId).ToList();
            
            // When every id was cached or empty, the loader is not called at all.
            var loaded = extIds.Any() ? loader.LoadBy(extIds).ToList() : Enumerable.Empty<TNativeObject>().ToList();
            // Example: A is cached, B resolves to an empty external id, and C is returned by the
            // loader. A and C come back as Existing, while B comes back as NotFound with "Not in
            // Room". A non-empty external id that the loader did not return also gets "Not in
            // Room". The outer select is not materialised, so each enumeration repeats the
            // cache.Store calls.
            return (from item
                    in (from x in resolved select new { x.id, x.extId, loaded = (x.loaded || (!x.extId.IsEmpty() && loaded.Any(r=>r.ExtID.Equals(x.extId)))), model = (x.model ?? loaded.FirstOrDefault(r => r.ExtID.Equals(x.extId))) })
                        .ToList()
                    select new RelatedItem<PlannedRoomInfo, PlannedOccurrenceId> {
                        RelatedTo = item.id, 
                        Item = new PlannedRoomInfo {
                            Id = item.loaded ? cache.Store(item.model) : PlannedRoomId.Empty,
                            Status = item.loaded ? RequestStatus.Existing : RequestStatus.NotFound,
                            Description = item.loaded ? item.model.Description : "Not in Room"
                        }
                    });
        }

        /// <summary>
        /// This overload follows GetRelatedTo but matches on RoomKey and loads through
        /// LoadLinkedToRooms. Unresolved items are described in two ways. An empty key gives "Not
        /// linked", while a key that matched no object gives "(???)".
        /// </summary>
        public IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledRoomId>> GetLinkedTo(IEnumerable<ModelledRoomId> modelledIds)
        {
            var resolved = (from x in modelledIds select new { id = x, key = resolveRoomToKeyFunc(x) })
                .Select(m => new
                {
                    m.id, m.key,
                    loaded = !m.key.IsEmpty && cache.Items.Any(p => p.RoomKey.Equals(m.key)),
                    model = m.key.IsEmpty ? null : cache.Items.FirstOrDefault(p => p.RoomKey.Equals(m.key))
                }).ToList();
            var linkKeys = (from m in resolved where !m.loaded && !m.key.IsEmpty select m.key).ToList();

            var loaded = linkKeys.Any() ? loader.LoadLinkedToRooms(linkKeys).ToList() : Enumerable.Empty<TNativeObject>().ToList();
            return (from item
                    in (from m in resolved select new { m.id, m.key, loaded = (m.loaded || (!m.key.IsEmpty && loaded.Any(r => r.RoomKey.Equals(m.key)))), model = (m.model ?? loaded.FirstOrDefault(r => r.RoomKey.Equals(m.key))) }).ToList()
                    select new RelatedItem<PlannedRoomInfo, ModelledRoomId>
                    {
                        RelatedTo = item.id,
                        Item = new PlannedRoomInfo
                        {
                            Id = item.loaded ? cache.Store(item.model) : PlannedRoomId.Empty,
                            Status = item.loaded ? RequestStatus.Existing : RequestStatus.NotFound,
                            Description = item.loaded ? item.model.Description : (item.key.IsEmpty ? "Not linked" : "(???)")
                        }
                    });
        }

        /// <summary>
        /// This overload follows the ModelledRoomId one but matches on SpaceKey and loads through
        /// LoadLinkedToSpaces.
        /// </summary>
        public IEnumerable<IRelatedItem<PlannedRoomInfo, ModelledSpaceId>> GetLinkedTo(IEnumerable<ModelledSpaceId> modelledIds)
        {
            var resolved = (from x in modelledIds select new { id = x, key = resolveSpaceToKeyFunc(x) })
                .Select(m => new
                {
                    m.id, m.key,
                    loaded = !m.key.IsEmpty && cache.Items.Any(p => p.SpaceKey.Equals(m.key)),
                    model = m.key.IsEmpty ? null : cache.Items.FirstOrDefault(p => p.SpaceKey.Equals(m.key))
                }).ToList();
            var linkKeys = (from m in resolved where !m.loaded && !m.key.IsEmpty select m.key).ToList();

            var loaded = linkKeys.Any() ? loader.LoadLinkedToSpaces(linkKeys).ToList() : Enumerable.Empty<TNativeObject>().ToList();
            return (from item
                    in (from m in resolved select new { m.id, m.key, loaded = (m.loaded || (!m.key.IsEmpty && loaded.Any(r => r.SpaceKey.Equals(m.key)))), model = (m.model ?? loaded.FirstOrDefault(r => r.SpaceKey.Equals(m.key))) }).ToList()
                    select new RelatedItem<PlannedRoomInfo, ModelledSpaceId>
                    {
                        RelatedTo = item.id,
                        Item = new PlannedRoomInfo
                        {
                            Id = item.loaded ? cache.Store(item.model) : PlannedRoomId.Empty,
                            Status = item.loaded ? RequestStatus.Existing : RequestStatus.NotFound,
                            Description = item.loaded ? item.model.Description : (item.key.IsEmpty ? "Not linked" : "(???)")
                        }
                    });
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through
        /// IPlannedRoomsRepository. It never calls the loader. It throws InvalidOperationException
        /// when the cache returns null for the id.
        /// </summary>
        TNativeObject IPlannedRoomsRepository<TNativeObject>.GetByID(PlannedRoomId internalId)
        {
            var model = cache.Retrieve(internalId);
            if (null == model)
                throw new InvalidOperationException($"The Room is not in the cache (id=\"{internalId}\")");
            return model;
        }

        /// <summary>
        /// This method delegates to the cache. Because nothing is loaded here, the result depends
        /// entirely on what the cache holds for the id.
        /// </summary>
        public Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id)
        {
            return cache.ResolveToKey(id);
        }
    }
}
