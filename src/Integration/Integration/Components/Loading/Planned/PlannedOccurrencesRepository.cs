/*
 * Serves planned occurrences to callers by pairing a cache of native objects with a loader that
 * reads the ones the cache lacks. Most lookups first ask the cache, collect what it is missing,
 * fetch those with one loader call, and then pass every found object to the cache's Store, whose
 * returned internal id is what callers get back. Blank and not-found inputs still produce an entry
 * with Empty or Missing status in most methods, so callers can match results to their inputs. The
 * cache is the state every method shares: both GetByID methods and the Resolve methods only read
 * it, so they depend on an earlier lookup having stored the item. System memberships are filled
 * onto cached native objects on first request and reused after that.
 */
namespace Integration.Concepts.Components.Loading.Planned
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Domain;
    using Frontend.Infrastructure.Framework.Debugging;
    using Infrastructure.Extensions;

    /// <summary>
    /// Works on any native container type; the shared interface supplies ExtID, Key, Description,
    /// Quantity, Native and the membership slot that this class reads and writes.
    /// </summary>
    public class PlannedOccurrencesRepository<TNativeObject> :
        IPlannedOccurrencesRepository<TNativeObject>
        where TNativeObject : class, IPlannedOccurrenceContainer
    {
        /// <summary>
        /// Holds the native objects; Store returns the internal id handed to callers, and Retrieve
        /// looks items up by internal id, external id or keys.
        /// </summary>
        private readonly IPlannedOccurrencesCache<TNativeObject> cache;

        /// <summary>
        /// Reads occurrences and system relationships that the cache does not yet hold.
        /// </summary>
        private readonly IPlannedOccurrencesLoader<TNativeObject, SystemOccurrenceMap> loader;

        /// <summary>
        /// Turns an internal system id into an external one; it is used only when building the id
        /// map for GetRelatedTo over systems.
        /// </summary>
        private readonly Func<Integration.Concepts.Components.Concepts.PlannedSystemId, PlannedSystemExtId> resolveIdFunc;

        /// <summary>
        /// Turns a modelled instance id into the key that GetLinkedTo matches occurrences against.
        /// </summary>
        private readonly Func<Integration.Concepts.Components.Concepts.ModelledInstanceId, Integration.Concepts.Components.Concepts.ModelledInstanceKey> resolveToKeyFunc;

        /// <summary>
        /// Gives the external item id that the article overload of GetRelatedTo passes to the
        /// loader.
        /// </summary>
        private readonly ResolveToPlannedItemExtId resolveToPlannedItemExtId;

        /// <summary>
        /// Called when two distinct internal system ids resolve to the same external id.
        /// </summary>
        private readonly IDebugThrowHelper debugThrowHelper;

        /// <summary>
        /// Builds the read model that the public GetByID returns.
        /// </summary>
        private readonly Func<TNativeObject, PlannedOccurrenceRead> convertFunc;

        public PlannedOccurrencesRepository(
            IPlannedOccurrencesCache<TNativeObject> cache,
            IPlannedOccurrencesLoader<TNativeObject, SystemOccurrenceMap> loader,
            Func<Integration.Concepts.Components.Concepts.PlannedSystemId, PlannedSystemExtId> resolveIdFunc,
            Func<Integration.Concepts.Components.Concepts.ModelledInstanceId, Integration.Concepts.Components.Concepts.ModelledInstanceKey> resolveToKeyFunc,
            ResolveToPlannedItemExtId resolveToPlannedItemExtId,
            IDebugThrowHelper debugThrowHelper,
            Func<TNativeObject, PlannedOccurrenceRead> convertFunc)
        {
            this.cache = cache;
            this.loader = loader;
            this.resolveIdFunc = resolveIdFunc;
            this.resolveToKeyFunc = resolveToKeyFunc;
            this.convertFunc = convertFunc;
            this.resolveToPlannedItemExtId = resolveToPlannedItemExtId;
            this.debugThrowHelper = debugThrowHelper;
        }

        /// <summary>
        /// Returns the raw native object rather than a read model and throws ApplicationException
        /// when the cache has nothing for the id; empty ids are not special-cased here.
        /// </summary>
        TNativeObject IPlannedOccurrencesRepository<TNativeObject>.GetByID(Integration.Concepts.Components.Concepts.PlannedOccurrenceId internalId)
        {
            var result = this.cache.Retrieve(internalId);
            if (result == null)
            {
                throw new ApplicationException($"The item is not in the cache (id=\"{internalId}\")");
            }

            return result;
        }

        public IEnumerable<Tuple<Integration.Concepts.Components.Concepts.PlannedOccurrenceId, IEnumerable<Tuple<PlannedSystemExtId, bool>>>>
            GetSystemMemberships(IEnumerable<Integration.Concepts.Components.Concepts.PlannedOccurrenceId> internalIdOrEmptyEntries) 
        {
            // Empty ids get a null container without touching the cache, so they are later treated
            // the same as ids the cache does not know.
            var inputElementsAndRetrieved =
                internalIdOrEmptyEntries
                    .Select(x =>
                        new
                        {
                            Id = x,
                            Container =
                                x.IsEmpty()
                                    ? (TNativeObject) null
                                    : this.cache.Retrieve(x)
                        })
                    .ToList();

            // Only cached containers whose membership slot is still null need loading; containers
            // filled by an earlier call are reused as they are.
            var differentPlannedOccurrences =
                inputElementsAndRetrieved
                    .Where(x => x.Container != null && x.Container.NullOrMemberOfSystemExtIds == null)
                    .Select(x => x.Container)
                    .ToList();

            if (differentPlannedOccurrences.Any())
            {
                // One loader call covers every container that needs data; AsList keeps the rows
                // from being read again for each container in the loop below.
                var resultFromDb = loader.GetSystemRelationshipsNotFilteredByModel(differentPlannedOccurrences.Select(x => x.ExtID)).AsList();

                foreach (var occurrence in differentPlannedOccurrences)
                {
                    // Rows carry integer occurrence ids, so the external id is converted before
                    // matching; Convert.ToInt32 throws if the value cannot be converted.
                    var occurrenceInDbId = Convert.ToInt32(occurrence.ExtID.Value);
                    // Stores a deferred query over the loaded rows that pairs each linked system
                    // with a flag for whether it is the primary system. For example, primary
                    // system 7 and rows for systems 7 and 9 give (7, true) and (9, false). An
                    // occurrence with no rows gets an empty sequence rather than null, so it is
                    // not loaded again.
                    occurrence.NullOrMemberOfSystemExtIds =
                        resultFromDb
                            .Where(x => x.OccurrenceId == occurrenceInDbId)
                            .Select(
                                x =>
                                    Tuple.Create(
                                        (PlannedSystemExtId)x.SystemId,
                                        occurrence.Native.PrimarySystemId == x.SystemId));
                }
            }

            // Yields one pair per input in input order; inputs that are empty or missing from the
            // cache come back as the Empty id with no memberships.
            return
                inputElementsAndRetrieved
                    .Select(
                        x =>
                            Tuple.Create(
                                x.Container != null ? x.Id : Integration.Concepts.Components.Concepts.PlannedOccurrenceId.Empty,
                                x.Container?.NullOrMemberOfSystemExtIds ?? Enumerable.Empty<Tuple<PlannedSystemExtId, bool>>()))
                    .ToList();
        }

        /// <summary>
        /// An empty id returns PlannedOccurrenceRead.Empty without asking the cache; any other id
        /// goes through the cache and then convertFunc.
        /// </summary>
        public PlannedOccurrenceRead GetByID(Integration.Concepts.Components.Concepts.PlannedOccurrenceId internalId)
        {
            if (internalId.IsEmpty())
            {
                return PlannedOccurrenceRead.Empty;
            }
            else
            {
                return this.convertFunc(this.cache.Retrieve(internalId));
            }
        }

        public IEnumerable<IRelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>> GetByExtIds(
            IEnumerable<PlannedOccurrenceExtId> extIds)
        {
            // Empty external ids get a null item and skip the cache.
            var retrievedFromCache =
                extIds.Select(
                        requestedExtId =>
                            new
                                {
                                    ExtId = requestedExtId,
                                    Item =
                                        requestedExtId.IsEmpty()
                                            ? (TNativeObject)null
                                            : this.cache.Retrieve(requestedExtId)
                                })
                    .ToList();

            // Distinct keeps a repeated missing external id from being requested twice from the
            // loader.
            var requestedExtIdsNotAlreadyInCache =
                retrievedFromCache
                    .Where(retrieved => !retrieved.ExtId.IsEmpty() && retrieved.Item == null)
                    .Select(x => x.ExtId)
                    .Distinct()
                    .ToList();

            // Skips the loader call entirely when the cache already held every non-empty request.
            var loadedOccurrences = requestedExtIdsNotAlreadyInCache.Any() ? loader.FetchByExtIds(requestedExtIdsNotAlreadyInCache).AsList()
                                                   : new List<TNativeObject>();

            // A cached item wins over a loaded one; otherwise the first loaded object with an
            // equal ExtID is used. Each found item, including ones already cached, goes through
            // Store to get its id. The ToList below forces those Store calls before this method
            // returns, while the last projection stays lazy.
            var results =
                retrievedFromCache
                    .Select(retrieved => new
                    {
                        retrieved.ExtId,
                        Item =
                            retrieved.Item ?? (retrieved.ExtId.IsEmpty()
                                              ? null
                                              : loadedOccurrences.FirstOrDefault(loaded => loaded.ExtID == retrieved.ExtId))
                    })
                    .Select(retrieved => new
                    {
                        retrieved.ExtId,
                        IsRetrievedOrLoaded = !retrieved.ExtId.IsEmpty() && retrieved.Item != null,
                        Item = retrieved.Item
                    })
                    .Select(retrieved => new
                    {
                        Id = retrieved.IsRetrievedOrLoaded ? this.cache.Store(retrieved.Item) : Integration.Concepts.Components.Concepts.PlannedOccurrenceId.Empty,
                        ExtId = retrieved.ExtId,
                        Item = retrieved.Item,
                        retrieved.IsRetrievedOrLoaded
                    })
                    .ToList()
                    .Select(cached =>
                    {
                        // Status is Empty for a blank external id, Missing for a non-blank one
                        // that neither source returned, and Existing otherwise. Description and
                        // Quantity fall back to empty text and 0 when nothing was found.
                        var itemInfo = new RelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>
                        {
                            RelatedTo = cached.ExtId,
                            Item = new PlannedOccurrenceInfo
                            {
                                Id = cached.Id,
                                Description = cached.IsRetrievedOrLoaded ? cached.Item.Description : String.Empty,
                                Status =
                                    !cached.IsRetrievedOrLoaded
                                        ? cached.ExtId.IsEmpty()
                                            ? Integration.Concepts.Components.Concepts.RequestStatus.Empty
                                            : Integration.Concepts.Components.Concepts.RequestStatus.Missing
                                        : Integration.Concepts.Components.Concepts.RequestStatus.Existing,
                                Quantity = cached.IsRetrievedOrLoaded ? cached.Item.Quantity : 0
                            }
                        };

                        return itemInfo;
                    });

            return results;
        }

        /// <summary>
        /// Drops null, empty and repeated system ids, then keys each remaining id by its resolved
        /// external id. If ids A and B both resolve to external id 5, the map keeps 5 to A and the
        /// helper is called with (5, B, A).
        /// </summary>
        private Dictionary<PlannedSystemExtId, Integration.Concepts.Components.Concepts.PlannedSystemId> CreateMapBetweenIds(
            IEnumerable<Integration.Concepts.Components.Concepts.PlannedSystemId> systemIds)
        {
            var distinctSystemIds = systemIds.IgnoreNulls().Where(id => !id.IsEmpty()).Distinct().AsList();
            var mapBetweenIds = new Dictionary<PlannedSystemExtId, Integration.Concepts.Components.Concepts.PlannedSystemId>();
            foreach (var currentId in distinctSystemIds)
            {
                var currentExtId = this.resolveIdFunc(currentId);

                Integration.Concepts.Components.Concepts.PlannedSystemId otherId;
                // The first internal id seen for an external id stays in the map; later ones are
                // reported, not added.
                if(mapBetweenIds.TryGetValue(currentExtId, out otherId))
                {
                    this.debugThrowHelper.ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebug(
                        currentExtId,
                        currentId,
                        otherId);
                }
                else
                {
                    mapBetweenIds.Add(currentExtId, currentId);
                }
            }

            return mapBetweenIds;
        }

        public IEnumerable<IRelatedItem<PlannedOccurrencesInfo, Integration.Concepts.Components.Concepts.PlannedSystemId>> GetRelatedTo(IEnumerable<Integration.Concepts.Components.Concepts.PlannedSystemId> systemIds)
        {
            // Because of the map, each distinct system appears at most once in the result, and the
            // loader is called once for all of them.
            var mapBetweenIds = this.CreateMapBetweenIds(systemIds);
            var extIds = mapBetweenIds.Keys.AsList();
            var occurrencesGroupedByExt = this.loader.GetOccurrencesGroupedBySystemId(extIds);

            var results = new List<IRelatedItem<PlannedOccurrencesInfo, Integration.Concepts.Components.Concepts.PlannedSystemId>>();
            foreach (var currentExtId in extIds)
            {
                List<TNativeObject> occurrencesForCurrentSystem;
                var exists = occurrencesGroupedByExt.TryGetValue(currentExtId, out occurrencesForCurrentSystem);
                // Systems with no group, or an empty group, are left out, so the result can be
                // shorter than the input.
                if (!exists || occurrencesForCurrentSystem.Empty())
                {
                    continue;
                }

                var currentSystemId = mapBetweenIds[currentExtId];

                // This projection is deferred: Store runs each time Items is enumerated, not when
                // GetRelatedTo returns.
                var relatedItem =
                    occurrencesForCurrentSystem
                        .Select(x => new PlannedOccurrenceInfo { Id = this.cache.Store(x), Description = x.Description, Status = Integration.Concepts.Components.Concepts.RequestStatus.Existing, Quantity = x.Quantity });

                var foundRelationInfo =
                    new RelatedItem<PlannedOccurrencesInfo, Integration.Concepts.Components.Concepts.PlannedSystemId>
                    {
                        RelatedTo = currentSystemId,
                        Item = new PlannedOccurrencesInfo
                        {
                            Items = relatedItem
                        }
                    };
                results.Add(foundRelationInfo);
            }

            return results;
        }

        public IEnumerable<IRelatedItem<PlannedOccurrenceInfo, Integration.Concepts.Components.Concepts.ModelledInstanceId>> GetLinkedTo(IEnumerable<Integration.Concepts.Components.Concepts.ModelledInstanceId> instanceIds)
        {
            var idsAndResolveResult =
                instanceIds
                    .Select(id => new { ID = id, Key = this.resolveToKeyFunc(id) })
                    .ToList();
            // IsLoaded is true only for a non-empty key for which the cache reports at least one
            // stored occurrence.
            var keysAndStorageStatus =
                idsAndResolveResult
                    .Select(
                        x => new
                        {
                            x.ID,
                            Key = x.Key,
                            IsLoaded = !x.Key.IsEmpty && this.cache.HasAnyInStorage(x.Key)
                        })
                    .ToList();

            // Collects whatever the cache already holds for all keys, including empty ones.
            var keysLinkedOccurrences = this.cache.Retrieve(keysAndStorageStatus.Select(k => k.Key)).AsList();

            if (keysAndStorageStatus.Any(x => !x.IsLoaded && !x.Key.IsEmpty))
            {
                // Only keys that are non-empty and not yet loaded go to the loader, and loaded
                // objects whose ExtID equals one already retrieved are dropped so the combined
                // list holds no duplicate occurrences.
                var loadedOccurrences = this.loader.LoadByKeys(keysAndStorageStatus.Where(x => !x.IsLoaded && !x.Key.IsEmpty).Select(x => x.Key)).Where(x => !keysLinkedOccurrences.Any(cached => cached.ExtID.Equals(x.ExtID))).ToList();

                keysLinkedOccurrences.AddRange(loadedOccurrences);
            }

            // Each input id gets exactly one entry, matched by key to the first occurrence found;
            // a linked occurrence is stored to obtain its id. Unlinked or empty keys are reported
            // as Missing, never as Empty.
            return
                keysAndStorageStatus
                .Select(
                    m =>
                        new
                        {
                            m.ID,
                            IsLinked = keysLinkedOccurrences.Any(p => p.Key.Equals(m.Key)),
                            POccurrence = keysLinkedOccurrences.FirstOrDefault(p => p.Key.Equals(m.Key))
                        })
                .Select(
                    m =>
                        new RelatedItem<PlannedOccurrenceInfo, Integration.Concepts.Components.Concepts.ModelledInstanceId>
                        {
                            RelatedTo = m.ID,
                            Item = new PlannedOccurrenceInfo
                            {
                                Id = m.IsLinked ? this.cache.Store(m.POccurrence) : Integration.Concepts.Components.Concepts.PlannedOccurrenceId.Empty,
                                Status = m.IsLinked ? Integration.Concepts.Components.Concepts.RequestStatus.Existing : Integration.Concepts.Components.Concepts.RequestStatus.Missing,
                                Description = m.IsLinked ? m.POccurrence.Description : string.Empty,
                                Quantity = m.IsLinked ? m.POccurrence.Quantity : 0
                            }
                        })
                .ToList();
        }

        public IEnumerable<IRelatedItem<PlannedOccurrencesInfo, Integration.Concepts.Components.Concepts.PlannedArticleId>> GetRelatedTo(IEnumerable<Integration.Concepts.Components.Concepts.PlannedArticleId> itemIds)
        {
            // Unlike the other lookups, this issues one loader call per requested item, with no
            // batching, and the ToList calls force those loads to run here.
            return 
                itemIds.Select(itemId => new {
                    ID = itemId, POID = this.resolveToPlannedItemExtId(itemId)
                }).ToList()
                .Select(item => new
                                {
                                    ID = item.ID,
                                    POID = item.POID,
                                    Instances = loader.GetFromItem(item.POID).ToList()
                                })
                .ToList()
                .Select(
                    x =>
                        new RelatedItem<PlannedOccurrencesInfo, Integration.Concepts.Components.Concepts.PlannedArticleId>()
                        {
                            Item = 
                                !x.Instances.Any()
                                            ? new PlannedOccurrencesInfo() { Status = Integration.Concepts.Components.Concepts.RequestStatus.Missing }
                                            : new PlannedOccurrencesInfo()
                                            {
                                                Items = x.Instances.Select(instance => new PlannedOccurrenceInfo()
                                                                                       {
                                                                                         Id = this.cache.Store(instance),
                                                                                         Description = instance.Description,
                                                                                         Status = Integration.Concepts.Components.Concepts.RequestStatus.Existing,
                                                                                         Quantity = instance.Quantity
                                                                                       }),
                                                Status = Integration.Concepts.Components.Concepts.RequestStatus.Existing
                                            },
                            RelatedTo = x.ID
                        })
                .ToList();
        }

        /// <summary>
        /// This and the Resolve methods below only forward to the cache, so they work just for ids
        /// it already knows, such as ids returned by the Store calls in the lookups above.
        /// </summary>
        public Integration.Concepts.Components.Concepts.PlannedOccurrenceKey ResolveToKey(Integration.Concepts.Components.Concepts.PlannedOccurrenceId id)
        {
            return this.cache.ResolveToKey(id);
        }

        public PlannedSystemExtId ResolveToSystemExtId(Integration.Concepts.Components.Concepts.PlannedOccurrenceId id)
        {
            return this.cache.ResolveToSystemExtId(id);
        }

        public PlannedArticleExtId ResolveToArticleId(Integration.Concepts.Components.Concepts.PlannedOccurrenceId id)
        {
            return this.cache.ResolveToArticleExtId(id);
        }

        public PlannedRoomExtId ResolveToRoomExtId(Integration.Concepts.Components.Concepts.PlannedOccurrenceId id)
        {
            return this.cache.ResolveToRoomExtId(id);
        }
    }
}
