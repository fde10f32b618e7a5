/*
 * Answers lookups for modelled instances by external id, by system, by article, by room and by
 * planned occurrence. Each lookup checks the shared cache first, asks the loader only for what the
 * cache lacks, and stores what the loader returns back in the cache. Storing an instance in the
 * cache is also how its internal `ModelledInstanceId` is obtained, so every returned
 * `ModelledInstanceInfo.Id` comes from `Cache.Store`. Later id-to-key and id-to-external-id
 * resolutions, and `GetByID`, are answered from the cache alone, so they only cover instances that
 * an earlier lookup has already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Modelled
{
    /// <summary>
    /// Generic over the native object type, which must expose `ExtId`, `Key` and `Description` as
    /// used below; the loader and the cache share that type.
    /// </summary>
    public class ModelledInstancesRepository<TNativeObject> : IModelledInstancesRepository<TNativeObject>
        where TNativeObject : class, IModelledInstanceContainer
    {
        private readonly IModelledInstancesLoader<TNativeObject> loader;
        /// <summary>
        /// Turns a system id into the external id that `loader.GetFromSystem` expects.
        /// </summary>
        private readonly Func<ModelledSystemId, ModelledSystemExtId> resolveToExtIdFunc;
        private readonly ResolveToModelledItemExtId resolveToModelledItemExtId;
        private readonly ResolveToModelledRoomExtId resolveToModelledRoomExtId;
        /// <summary>
        /// Maps one planned occurrence to zero or more keys; some of them may be empty, and
        /// `GetLinkedTo` filters or keeps those depending on the step.
        /// </summary>
        private readonly Func<PlannedOccurrenceId, IReadOnlyList<PlannedOccurrenceKey>> resolveToKeyFunc;

        public ModelledInstancesRepository(IModelledInstancesCache<TNativeObject> cache,
                                           IModelledInstancesLoader<TNativeObject> loader,
                                           Func<ModelledSystemId, ModelledSystemExtId> resolveToExtIdFunc,
                                           Func<PlannedOccurrenceId, IReadOnlyList<PlannedOccurrenceKey>> resolveToKeyFunc,
                                           ResolveToModelledRoomExtId resolveToModelledRoomExtId,
                                           ResolveToModelledItemExtId resolveToModelledItemExtId)
        {
            this.loader = loader;
            Cache = cache;
            this.resolveToExtIdFunc = resolveToExtIdFunc;
            this.resolveToKeyFunc = resolveToKeyFunc;
            this.resolveToModelledRoomExtId = resolveToModelledRoomExtId;
            this.resolveToModelledItemExtId = resolveToModelledItemExtId;
        }

        /// <summary>
        /// Exposed as protected internal so that derived classes and the rest of the assembly can
        /// reach the same cache instance that this repository fills.
        /// </summary>
        protected internal IModelledInstancesCache<TNativeObject> Cache { get; }

        /// <summary>
        /// Returns one result per input external id, in input order, with duplicates kept. Status
        /// is Existing when the id was cached or loaded, Unloaded when the id is empty, and Missing
        /// otherwise.
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledInstanceInfo, ModelledInstanceExtId>> GetByExtIds(IEnumerable<ModelledInstanceExtId> extIds)
        {
            // `Cache.Retrieve` runs for every id, cached or not. `IsLoaded` starts false and is
            // recomputed after the loader call.
            var cached = extIds.Select(id => new {ExtId = id, IsCached = Cache.HasAnyInStorage(id), IsLoaded = false, Item = Cache.Retrieve(id)})
                               .ToList();

            // Only non-cached, non-empty ids go to the loader, in one batch call. When there are
            // none, the loader is never called.
            var fetchedInstances = cached.Any(x => !x.IsCached && !x.ExtId.IsEmpty())
                                       ? loader.LoadByExtIds(cached.Where(x => !x.IsCached && !x.ExtId.IsEmpty())
                                                                   .Select(x => x.ExtId))
                                               .ToList()
                                       : new List<TNativeObject>();

            cached = cached.Select(x =>
                           {
                               // A cached item wins. Otherwise the first loaded instance whose
                               // `ExtId` equals the requested id is used, so for ids [A, B] with A
                               // cached and B loaded, B's item comes from `fetchedInstances`.
                               var instance = x.Item ?? fetchedInstances.FirstOrDefault(f => f.ExtId.Equals(x.ExtId));
                               return new {x.ExtId, x.IsCached, IsLoaded = fetchedInstances.Any(f => f.ExtId.Equals(x.ExtId)), Item = instance};
                           })
                           .ToList();

            // `Cache.Store` is called on both cached and freshly loaded items, and its return
            // value becomes the reported `Id`. Items that are neither cached nor loaded get
            // `ModelledInstanceId.Empty` and an empty description.
            return cached.Select(x => new RelatedItem<ModelledInstanceInfo, ModelledInstanceExtId> {RelatedTo = x.ExtId, Item = new ModelledInstanceInfo {Id = x.IsCached || x.IsLoaded ? Cache.Store(x.Item) : ModelledInstanceId.Empty, Description = x.IsCached || x.IsLoaded ? x.Item.Description : string.Empty, Status = x.IsCached || x.IsLoaded ? RequestStatus.Existing : x.ExtId.IsEmpty() ? RequestStatus.Unloaded : RequestStatus.Missing}});
        }

        /// <summary>
        /// Lazy iterator. A system's instances are loaded and stored only when enumeration reaches
        /// that system, and every system is reported as Existing, even with no instances.
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledSystemId>> GetRelatedTo(IEnumerable<ModelledSystemId> systemIds)
        {
            foreach (var systemId in systemIds)
            {
                var extId = resolveToExtIdFunc(systemId);

                // `ToList` stores each loaded instance in the cache right away. `Instances` below
                // is a deferred Select, so `CreateModelledInstanceInfo` calls `Store` again each
                // time it is enumerated.
                var loaded = loader.GetFromSystem(extId).Select(x => new {ModelledInstanceId = Cache.Store(x), Container = x}).ToList();

                yield return new RelatedItem<ModelledInstancesInfo, ModelledSystemId>
                             {
                                 RelatedTo = systemId,
                                 Item = new ModelledInstancesInfo
                                        {
                                            Instances = loaded.Select(x => CreateModelledInstanceInfo(x.Container)),
                                            Status = RequestStatus.Existing
                                        }
                             };
            }
        }

        /// <summary>
        /// The ToList calls force every article id to be resolved, and then cached or loaded,
        /// before any result is built. An article with no instances from either the cache or the
        /// loader is reported as Missing with no instance list.
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledArticleId>> GetRelatedTo(IEnumerable<ModelledArticleId> itemIds)
        {
            return itemIds.Select(itemId => new {ItemId = itemId, ItemExtId = resolveToModelledItemExtId(itemId)})
                          .ToList()
                          .Select(item => new {item.ItemId, item.ItemExtId, Instances = GetFromCacheOrModel(item.ItemExtId)})
                          .ToList()
                          .Select(x => new RelatedItem<ModelledInstancesInfo, ModelledArticleId>
                                       {
                                           Item = x.Instances.Any()
                                                      ? new ModelledInstancesInfo {Instances = x.Instances.Select(instance => CreateModelledInstanceInfo(instance)), Status = RequestStatus.Existing}
                                                      : new ModelledInstancesInfo {Status = RequestStatus.Missing},
                                           RelatedTo = x.ItemId
                                       })
                          .ToList();

        }

        /// <summary>
        /// Same flow as the article overload, but items are resolved to room external ids and the
        /// loader's room query is used.
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledInstancesInfo, ModelledRoomId>> GetRelatedTo(IEnumerable<ModelledRoomId> roomIds)
        {
            return roomIds.Select(roomId => new {RoomId = roomId, RoomExtId = resolveToModelledRoomExtId(roomId)})
                          .ToList()
                          .Select(room => new {room.RoomId, room.RoomExtId, Instances = GetFromCacheOrModel(room.RoomExtId)})
                          .ToList()
                          .Select(x => new RelatedItem<ModelledInstancesInfo, ModelledRoomId>
                                       {
                                           Item = x.Instances.Any()
                                                      ? new ModelledInstancesInfo {Instances = x.Instances.Select(instance => CreateModelledInstanceInfo(instance)), Status = RequestStatus.Existing}
                                                      : new ModelledInstancesInfo {Status = RequestStatus.Missing},
                                           RelatedTo = x.RoomId
                                       })
                          .ToList();
        }

        /// <summary>
        /// Gathers instances for every occurrence at once. Cached instances are found by the
        /// non-empty keys, and one loader call covers all keys, empty ones included. Loaded
        /// instances whose `ExtId` is already among the cached ones are discarded, so each instance
        /// appears once.
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledInstancesInfo, PlannedOccurrenceId>> GetLinkedTo(IEnumerable<PlannedOccurrenceId> occurrenceIDs)
        {
            var occurrenceKeys = occurrenceIDs.Select(id => new
                                                            {
                                                                ID = id,
                                                                Keys = resolveToKeyFunc(id)
                                                            })
                                              .ToList();
            var keys = occurrenceKeys.SelectMany(ok => ok.Keys.Where(key => !key.IsEmpty)).ToList();
            var linkedInstances = Cache.Retrieve(keys.Select(ok => ok)).ToList();
            var notLinkedOccurrences = loader
                                       .LoadByKeys(occurrenceKeys.SelectMany(x => x.Keys))
                                       .ToList()
                                       .Where(x => !linkedInstances.Any(m => m.ExtId.Equals(x.ExtId)))
                                       .ToList();

            // After this, `linkedInstances` holds cached instances first, then newly loaded ones.
            // Both groups are matched to occurrences purely by `Key` below.
            linkedInstances.AddRange(notLinkedOccurrences);

            return occurrenceKeys
                   .Select(planned => new
                                      {
                                          planned.ID,
                                          planned.Keys,
                                          IsLinked = planned.Keys.Any(key => !key.IsEmpty)
                                                     && linkedInstances.Any(m => planned.Keys.Any(key => key == m.Key))
                                      })
                   .Select(p => new RelatedItem<ModelledInstancesInfo, PlannedOccurrenceId>
                                {
                                    RelatedTo = p.ID,
                                    Item = new ModelledInstancesInfo
                                           {
                                               Instances = p.IsLinked
                                                               ? linkedInstances.Where(m => p.Keys.Any(pk => pk == m.Key))
                                                                                .Select(x => new ModelledInstanceInfo {Id = Cache.Store(x), Description = x.Description, Status = p.IsLinked ? RequestStatus.Existing : RequestStatus.Missing})
                                                               : Enumerable.Empty<ModelledInstanceInfo>(),
                                               Status = p.IsLinked ? RequestStatus.Existing : RequestStatus.Missing
                                           }
                                })
                   .ToList();
        }

        /// <summary>
        /// These resolvers read only from the cache; an id never stored through one of the lookups
        /// above cannot be resolved here.
        /// </summary>
        public ModelledInstanceKey ResolveToKey(ModelledInstanceId id) => Cache.ResolveToKey(id);

        public IReadOnlyCollection<ModelledSystemExtId> ResolveToSystemExtId(ModelledInstanceId id) => Cache.ResolveToSystemExtId(id);

        public ModelledArticleExtId ResolveToArticleExtId(ModelledInstanceId id) => Cache.ResolveToArticleId(id);

        public ModelledRoomExtId ResolveToRoomExtId(ModelledInstanceId id) => Cache.ResolveToRoomExtId(id);

        public ModelledInstanceExtId ResolveToExtID(ModelledInstanceId id) => Cache.ResolveToExtId(id);

        public TNativeObject GetByID(ModelledInstanceId internalId) => Cache.Retrieve(internalId);

        /// <summary>
        /// Cache-first lookup for an article. If the cache holds any instance for the article, the
        /// loader is skipped entirely. Otherwise everything the loader returns is stored, and an
        /// empty list tells the caller to report Missing.
        /// </summary>
        private List<TNativeObject> GetFromCacheOrModel(ModelledArticleExtId extId)
        {
            var cached = Cache.GetFor(extId).AsList();

            if (cached.Any())
                return cached;

            var loaded = loader.GetFromItem(extId).AsList();

            foreach (var instance in loaded)
                Cache.Store(instance);

            return loaded.AsList();
        }

        /// <summary>
        /// Room counterpart of the article helper, with the same cache-first rule and the same
        /// store-on-load step.
        /// </summary>
        private List<TNativeObject> GetFromCacheOrModel(ModelledRoomExtId extId)
        {
            var cached = Cache.GetFor(extId).AsList();

            if (cached.Any())
                return cached;

            var loaded = loader.GetFromRoom(extId).AsList();

            foreach (var instance in loaded)
                Cache.Store(instance);

            return loaded.AsList();
        }

        /// <summary>
        /// Produces an Existing entry whose id is whatever `Cache.Store` returns for the instance;
        /// every call stores again.
        /// </summary>
        private ModelledInstanceInfo CreateModelledInstanceInfo(TNativeObject instance)
        {
            return new ModelledInstanceInfo
                   {
                       Id = Cache.Store(instance),
                       Description = instance.Description,
                       Status = RequestStatus.Existing
                   };
        }
    }
}
