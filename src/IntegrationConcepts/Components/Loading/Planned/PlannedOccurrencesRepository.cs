/*
 * Answers lookups for planned occurrences, whether by system, article, room, modelled instance or
 * external id. It checks a per-type cache first and falls back to the loader for what is missing.
 * Each lookup resolves its inputs to external ids or keys through injected delegates, queries the
 * loader in one batch, and maps the results back to the caller's ids. Each occurrence it returns
 * is passed through cache.Store, which yields the internal PlannedOccurrenceId. GetByID and the
 * ResolveTo methods only consult the cache, so their answers depend on which occurrences earlier
 * lookups stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Syncing.Exceptions;

namespace Integration.Concepts.Components.Loading.Planned
{
  public class PlannedOccurrencesRepository<TNativeObject> : IPlannedOccurrencesRepository<TNativeObject> where TNativeObject : class, IPlannedOccurrenceContainer
  {
    private readonly IPlannedOccurrencesCache<TNativeObject> cache;
    private readonly IPlannedOccurrencesLoader<TNativeObject, Domain.SystemOccurrenceMap> loader;
    /// <summary>
    /// Turns a system id into the external id that the loader groups by; used only in
    /// CreateMapBetweenIds.
    /// </summary>
    private readonly Func<PlannedSystemId, PlannedSystemExtId> resolveIdFunc;
    /// <summary>
    /// Turns a modelled instance id into the key that GetLinkedTo matches against each occurrence's
    /// Keys.
    /// </summary>
    private readonly Func<ModelledInstanceId, ModelledInstanceKey> resolveToKeyFunc;
    private readonly ResolveToPlannedItemExtId resolveToPlannedItemExtId;
    private readonly ResolveToPlannedRoomExtId resolveToPlannedRoomExtId;
    /// <summary>
    /// Receives the case where two distinct system ids resolve to the same external id.
    /// </summary>
    private readonly IDebugThrowHelper debugThrowHelper;

    public PlannedOccurrencesRepository(IPlannedOccurrencesCache<TNativeObject> cache, IPlannedOccurrencesLoader<TNativeObject, Domain.SystemOccurrenceMap> loader, Func<PlannedSystemId, PlannedSystemExtId> resolveIdFunc, Func<ModelledInstanceId, ModelledInstanceKey> resolveToKeyFunc, ResolveToPlannedItemExtId resolveToPlannedItemExtId, ResolveToPlannedRoomExtId resolveToPlannedRoomExtId, IDebugThrowHelper debugThrowHelper)
    {
      this.cache = cache;
      this.loader = loader;
      this.resolveIdFunc = resolveIdFunc;
      this.resolveToKeyFunc = resolveToKeyFunc;
      this.resolveToPlannedItemExtId = resolveToPlannedItemExtId;
      this.resolveToPlannedRoomExtId = resolveToPlannedRoomExtId;
      this.debugThrowHelper = debugThrowHelper;
    }

    /// <summary>
    /// Reads from the cache only, with no loader fallback: an id not stored by an earlier lookup
    /// raises SyncException rather than returning null.
    /// </summary>
    TNativeObject IPlannedOccurrencesRepository<TNativeObject>.GetByID(PlannedOccurrenceId internalId)
    {
      var result = cache.Retrieve(internalId);
      if (result == null)
        throw new SyncException($"The item is not in the cache (id=\"{internalId}\")");
      return result;
    }

    void IPlannedOccurrencesRepository<TNativeObject>.MarkOccurrenceForReload(PlannedOccurrenceId plannedOccurrenceId)
    {
      // An occurrence counts as cached when the cache can resolve its id to a non-empty external
      // id; reload marking is refused otherwise.
      if (cache.ResolveToExtId(plannedOccurrenceId).IsEmpty())
        throw new InvalidOperationException("To reload an item from database, it must already be present in cache.");
      cache.MarkOccurrenceForReload(plannedOccurrenceId);
    }

    void IPlannedOccurrencesRepository<TNativeObject>.ReloadOccurrenceCache()
    {
      // The cache drives the reload itself and is handed the loader to fetch the data.
      cache.Reload(loader);
    }

    /// <summary>
    /// Returns one tuple per input, in input order; an empty id or one the cache cannot retrieve
    /// yields PlannedOccurrenceId.Empty with an empty membership list.
    /// </summary>
    public IEnumerable<Tuple<PlannedOccurrenceId, IEnumerable<Tuple<PlannedSystemExtId, bool>>>> GetSystemMemberships(IEnumerable<PlannedOccurrenceId> internalIdOrEmptyEntries)
    {
      // Get planned occurrences for input IDs
      var occurrences = internalIdOrEmptyEntries.Select(x => new { Id = x, Container = x.IsEmpty() ? default(TNativeObject) : cache.Retrieve(x) }).ToList();

      // Collect inner occurrences with memberships not loaded (assuming if list has been assigned it has all relationships loaded)
      var innerOccurrences = occurrences.Where(x => x.Container != null && x.Container.NullOrMemberOfSystemExtIds == null).Select(x => x.Container).ToList();
      // A null NullOrMemberOfSystemExtIds means memberships were never loaded, so only those
      // containers go to the loader, all in a single call.
      if (innerOccurrences.Any())
      {
        // Load all relationships
        var systemOccurrenceMaps = loader
          .GetSystemRelationshipsNotFilteredByModel(innerOccurrences.Select(x => x.ExtID)).AsList();
        foreach (var occurrence in innerOccurrences)
        {
          // The relationship rows identify occurrences by integer, so the external id value is
          // converted to match them.
          var occurrenceInDbId = Convert.ToInt32(occurrence.ExtID.Value);
          // Each pair is (system ext id, is primary system). Example: ExtID 42 with rows (42,7)
          // and (42,9) and primary system 9 gives [(7,false),(9,true)]. Setting a non-null value
          // makes later calls skip the loader for this container.
          occurrence.NullOrMemberOfSystemExtIds = systemOccurrenceMaps.Where(x => x.OccurrenceId == occurrenceInDbId).Select(x => Tuple.Create((PlannedSystemExtId)x.SystemId, occurrence.Native.PrimarySystemId == x.SystemId));
        }
      }

      return occurrences.Select(x => Tuple.Create(x.Container != null ? x.Id : PlannedOccurrenceId.Empty, x.Container?.NullOrMemberOfSystemExtIds ?? Enumerable.Empty<Tuple<PlannedSystemExtId, bool>>())).ToList();
    }

    /// <summary>
    /// Produces one result per requested external id, in order, duplicates included.
    /// </summary>
    public IEnumerable<IRelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>> GetByExtIds(IEnumerable<PlannedOccurrenceExtId> extIds)
    {
      var retrievedItems = extIds.Select(requestedExtId => new { ExtId = requestedExtId, Item = requestedExtId.IsEmpty() ? default(TNativeObject) : cache.Retrieve(requestedExtId) }).ToList();
      // Only distinct, non-empty misses are fetched, so a repeated id costs one load.
      var notInCache = retrievedItems.Where(retrieved => !retrieved.ExtId.IsEmpty() && retrieved.Item == null).Select(x => x.ExtId).Distinct().ToList();
      var loadedOccurrences = notInCache.Any() ? loader.FetchByExtIds(notInCache).AsList() : new List<TNativeObject>();
      // The middle ToList forces cache.Store to run once per item before the results are built, so
      // every returned Id is already assigned.
      return retrievedItems
        .Select(retrieved =>
        {
          // A cache hit wins; otherwise the item is matched among the fetched ones by external id
          // equality.
          var item = retrieved.Item ?? (retrieved.ExtId.IsEmpty() ? default(TNativeObject) : loadedOccurrences.FirstOrDefault(loaded => loaded.ExtID == retrieved.ExtId));
          return new {ExtId = retrieved.ExtId, Item = item};
        })
        .Select(retrieved => new {ExtId=retrieved.ExtId, IsRetrievedOrLoaded=!retrieved.ExtId.IsEmpty() && retrieved.Item!=null, Item = retrieved.Item})
        .Select(retrieved => new
        {
          Id = retrieved.IsRetrievedOrLoaded ? cache.Store(retrieved.Item) : PlannedOccurrenceId.Empty,
          ExtId = retrieved.ExtId,
          Item = retrieved.Item,
          IsRetrievedOrLoaded = retrieved.IsRetrievedOrLoaded,
        })
        .ToList()
        .Select(cached => new RelatedItem<PlannedOccurrenceInfo, PlannedOccurrenceExtId>
        {
          RelatedTo = cached.ExtId,
          Item = new PlannedOccurrenceInfo
          {
            Id = cached.Id,
            Description = cached.IsRetrievedOrLoaded ? cached.Item.Description : String.Empty,
            Status = !cached.IsRetrievedOrLoaded ? (cached.ExtId.IsEmpty() ? RequestStatus.Missing : RequestStatus.Unrecognized) : RequestStatus.Existing,
            Quantity = cached.IsRetrievedOrLoaded ? cached.Item.Quantity : 0
          }
        });
    }

    /// <summary>
    /// Unlike the other lookups, this returns entries only for systems that have at least one
    /// occurrence; null, empty, duplicate or occurrence-less systems produce no entry.
    /// </summary>
    public IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedSystemId>> GetRelatedTo(IEnumerable<PlannedSystemId> systemIds)
    {
      var mapbetweenIds = CreateMapBetweenIds(systemIds);
      var uniqueIds = mapbetweenIds.Keys.AsList();

      // One batch query for all distinct external ids; systems missing from the result are skipped
      // below.
      var occurrencesGroupedBySystemId = loader.GetOccurrencesGroupedBySystemId(uniqueIds);

      var result = new List<IRelatedItem<PlannedOccurrencesInfo, PlannedSystemId>>();
      foreach (var systemExtIds in uniqueIds)
      {
        if (occurrencesGroupedBySystemId.TryGetValue(systemExtIds, out var loadedOccurrences) && !loadedOccurrences.Empty())
        {
          // This Select is deferred, so cache.Store runs whenever a caller enumerates Items, not
          // while the result list is built.
          var transformedOccurrences = loadedOccurrences.Select(x => new PlannedOccurrenceInfo
          {
            Id = cache.Store(x),
            Description = x.Description,
            Status = RequestStatus.Existing,
            Quantity = x.Quantity
          });
          // The external id is mapped back to the first system id that resolved to it.
          result.Add(new RelatedItem<PlannedOccurrencesInfo, PlannedSystemId>
          {
            RelatedTo = mapbetweenIds[systemExtIds],
            Item = new PlannedOccurrencesInfo
            {
              Items = transformedOccurrences
            }
          });
        }
      }
      return result;
    }

    public IEnumerable<IRelatedItem<PlannedOccurrenceInfo, ModelledInstanceId>> GetLinkedTo(IEnumerable<ModelledInstanceId> instanceIds)
    {
      // Materialised so each instance is resolved to a key exactly once.
      var mapModelledIdToModelledKey = instanceIds.Select(id => new {ID=id, Key = resolveToKeyFunc(id)}).ToList();
      // IsLoaded marks instances whose key already has at least one occurrence in cache storage;
      // those are served without the loader.
      var idWithLinkedOccurrence = mapModelledIdToModelledKey.Select(x => new { ID = x.ID, Key = x.Key, IsLoaded = !x.Key.IsEmpty && cache.HasAnyInStorage(x.Key) }).ToList();
      var linkedOccurrences = cache.Retrieve(mapModelledIdToModelledKey.Select(k => k.Key)).AsList();
      if (idWithLinkedOccurrence.Any(x => !x.IsLoaded && !x.Key.IsEmpty))
      {
        // Occurrences already retrieved from the cache are filtered out by ExtID, so one
        // occurrence is not listed twice.
        var loadedOccurrences = loader.LoadByKeys(idWithLinkedOccurrence.Where(x => !x.IsLoaded && !x.Key.IsEmpty).Select(x => x.Key)).Where(x => !linkedOccurrences.Any(cached => cached.ExtID.Equals(x.ExtID))).ToList();
        linkedOccurrences.AddRange(loadedOccurrences);
      }
      // An instance is linked to the first occurrence whose Keys contain its key; with no match it
      // is Unrecognized with empty Id, empty description and zero quantity.
      return idWithLinkedOccurrence.Select(m => new
      {
        ID = m.ID,
        IsLinked = linkedOccurrences.Any(p => p.Keys.Any(k => k.Equals(m.Key))),
        POccurrence = linkedOccurrences.FirstOrDefault(p => p.Keys.Any(k => k.Equals(m.Key)))
      }).Select(m => new RelatedItem<PlannedOccurrenceInfo, ModelledInstanceId>
      {
        RelatedTo = m.ID,
        Item = new PlannedOccurrenceInfo
        {
          Id = m.IsLinked ? cache.Store(m.POccurrence) : PlannedOccurrenceId.Empty,
          Status = m.IsLinked ? RequestStatus.Existing : RequestStatus.Unrecognized,
          Description = m.IsLinked ? m.POccurrence.Description : string.Empty,
          Quantity = m.IsLinked ? m.POccurrence.Quantity : 0,
                }
      }).ToList();
    }

    /// <summary>
    /// One result per input article, in order. An article without occurrences gets Missing and no
    /// Items; otherwise Items lazily stores each occurrence in the cache when enumerated.
    /// </summary>
    public IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedArticleId>> GetRelatedTo(IEnumerable<PlannedArticleId> itemIds)
    {
      var mapbetweenIds = itemIds.Select(itemId => new { ID = itemId, ExtId = resolveToPlannedItemExtId(itemId) }).ToList();
      // AsList keeps the grouped result in memory, since it is searched once per article.
      var instancesGroupedByArticle = loader.GetFromItems(mapbetweenIds.Select(i => i.ExtId)).AsList();
      return mapbetweenIds.Select(item => new {Item=item, Instances = GetContainersForArticle(item.ExtId, instancesGroupedByArticle)}).Select(x => new RelatedItem<PlannedOccurrencesInfo, PlannedArticleId>
      {
        Item = !x.Instances.Any()
          ? new PlannedOccurrencesInfo
          {
            Status = RequestStatus.Missing
          }
          : new PlannedOccurrencesInfo
          {
            Items = x.Instances.Select(instance => new PlannedOccurrenceInfo
            {
              Id = cache.Store(instance),
              Description = instance.Description,
              Status = RequestStatus.Existing,
              Quantity = instance.Quantity
            }),
            Status = RequestStatus.Existing
          },
        RelatedTo = x.Item.ID
      }).ToList();
    }

    /// <summary>
    /// Same shape as the article lookup, grouped by room external id instead.
    /// </summary>
    public IEnumerable<IRelatedItem<PlannedOccurrencesInfo, PlannedRoomId>> GetRelatedTo(IEnumerable<PlannedRoomId> roomIds)
    {
      var mapbetweenIds = roomIds.Select(roomId => new { ID = roomId, ExtId = resolveToPlannedRoomExtId(roomId) }).ToList();
      var instancesGroupedByRoom = loader.GetFromRooms(mapbetweenIds.Select(i => i.ExtId)).AsList();
      return mapbetweenIds.Select(room => new { Room = room, Instances = GetContainersForRoom(room.ExtId, instancesGroupedByRoom) }).Select(x => new RelatedItem<PlannedOccurrencesInfo, PlannedRoomId>
      {
        Item = !x.Instances.Any()
          ? new PlannedOccurrencesInfo
          {
            Status = RequestStatus.Missing
          }
          : new PlannedOccurrencesInfo
          {
            Items = x.Instances.Select(instance => new PlannedOccurrenceInfo
            {
              Id = cache.Store(instance),
              Description = instance.Description,
              Status = RequestStatus.Existing,
              Quantity = instance.Quantity
            }),
            Status = RequestStatus.Existing
          },
        RelatedTo = x.Room.ID
      }).ToList();
    }

    /// <summary>
    /// These resolvers delegate to the cache, so they reflect only occurrences stored there.
    /// </summary>
    public IReadOnlyList<PlannedOccurrenceKey> ResolveToKey(PlannedOccurrenceId id)
    {
      return cache.ResolveToKey(id);
    }

    public PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id)
    {
      return cache.ResolveToSystemExtId(id);
    }

    public PlannedArticleExtId ResolveToArticleId(PlannedOccurrenceId id)
    {
      return cache.ResolveToArticleExtId(id);
    }

    public PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id)
    {
      return cache.ResolveToRoomExtId(id);
    }

    /// <summary>
    /// Picks the first group whose key equals the article's external id; with no group an empty
    /// sequence is returned, which the caller reports as Missing.
    /// </summary>
    private static IEnumerable<TNativeObject> GetContainersForArticle(PlannedArticleExtId plannedArticleExt, IEnumerable<IGrouping<PlannedArticleExtId,TNativeObject>> instancesGroupedByArticle)
    {
      var result =
        instancesGroupedByArticle.FirstOrDefault(group => group.Key.Equals(plannedArticleExt));
      return result ?? Enumerable.Empty<TNativeObject>();
    }

    /// <summary>
    /// Same rule as GetContainersForArticle, keyed by room external id.
    /// </summary>
    private static IEnumerable<TNativeObject> GetContainersForRoom(PlannedRoomExtId plannedRoomExtId, IEnumerable<IGrouping<PlannedRoomExtId, TNativeObject>> instancesGroupedByRoom)
    {
      var result =
        instancesGroupedByRoom.FirstOrDefault(group => group.Key.Equals(plannedRoomExtId));
      return result ?? Enumerable.Empty<TNativeObject>();
    }

    /// <summary>
    /// Builds ext id to system id, dropping null, empty and repeated system ids first. Example: if
    /// S1 and S2 both resolve to E5, the map keeps E5 to S1 and the collision goes to the debug
    /// helper.
    /// </summary>
    private Dictionary<PlannedSystemExtId, PlannedSystemId> CreateMapBetweenIds(IEnumerable<PlannedSystemId> systemIds)
    {
      var uniqueIds = systemIds.IgnoreNulls().Where(id => !id.IsEmpty()).Distinct().AsList();
      var result = new Dictionary<PlannedSystemExtId, PlannedSystemId>();
      foreach (var systemId in uniqueIds)
      {
        var extId = resolveIdFunc(systemId);
        // When the helper does not throw, the first system id is kept and the later one is left
        // out of the map.
        if (result.TryGetValue(extId, out var system))
          debugThrowHelper.ThrowIfMultiplePlannedSystemIdsResolveToSameExtIdInDebug(extId, systemId, system);
        else
          result.Add(extId, systemId);
      }
      return result;
    }
  }
}
