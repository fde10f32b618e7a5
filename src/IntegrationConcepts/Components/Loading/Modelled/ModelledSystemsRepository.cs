/*
 * Fetches modelled systems through a loader and registers each fetched object in a shared cache,
 * whose Store call yields the ModelledSystemId returned inside ModelledSystemInfo results. Systems
 * can be fetched by their external ids, by the instances they belong to, or by planned systems.
 * For planned systems, each planned id is expanded into one key per discipline, and the loader is
 * asked only for planned ids that no cached item matches yet. The number of cached matches then
 * decides whether a planned system is linked, duplicated, empty or unmatched. Later id, key and
 * object lookups read the cache alone, so they rely on earlier Store calls.
 */
namespace Integration.Concepts.Components.Loading.Modelled
{
    using Concepts;
    using DataModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Repository used to load systems from transfer model and retrieve already loaded equipment DTOs
    /// </summary>
    /// <typeparam name="TNativeObject">Native typer of loaded entity</typeparam>
    public class ModelledSystemsRepository<TNativeObject> : IModelledSystemsRepository<TNativeObject>
        where TNativeObject : class, IModelledSystemContainer
    {
        /// <summary>
        /// Description for planned systems that have no usable keys or that match several cached
        /// systems.
        /// </summary>
        private const string MissingSystem = "(None)";
        /// <summary>
        /// Description for planned systems whose keys exist but match no cached system.
        /// </summary>
        private const string UnknownSystem = "(NotFound)";

        /// <summary>
        /// The loader reads from the transfer model. The cache keeps loaded objects, hands out
        /// their ids and is the only source for the resolve methods and GetByID.
        /// </summary>
        private readonly IModelledSystemsLoader<TNativeObject> loader;
        private readonly IModelledSystemsCache<TNativeObject> cache;

        /// <summary>
        /// Delegates that turn a modelled instance id into the external id the loader expects, and
        /// a planned system id plus a discipline into a planned key.
        /// </summary>
        private readonly ResolveToModelledInstanceExtId resolveToModelledInstanceExtId;
        private readonly ResolveToPlannedSystemKey      resolveToPlannedKey;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loader">Loader to resolve requested Ids from transfer model</param>
        /// <param name="cache">Cache to retrieve already loaded systems</param>
        /// <param name="resolveToModelledInstanceExtId">Id resolver of ModelledInstance</param>
        /// <param name="resolveToPlannedKey">Id resolver of PlannedSystem</param>
        public ModelledSystemsRepository(
            IModelledSystemsLoader<TNativeObject> loader,
            IModelledSystemsCache<TNativeObject> cache,
            ResolveToModelledInstanceExtId resolveToModelledInstanceExtId,
            ResolveToPlannedSystemKey resolveToPlannedKey)
        {
            this.loader = loader;
            this.cache = cache;

            this.resolveToModelledInstanceExtId = resolveToModelledInstanceExtId;
            this.resolveToPlannedKey            = resolveToPlannedKey;
        }

        /// <summary>
        /// Loads systems with externalIDs provided in input parameter
        /// </summary>
        /// <param name="systemIds">modelled system IDs</param>
        /// <returns>systems with externalIDs provided</returns>
        public IEnumerable<ModelledSystemInfo> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds)
        {
            // ToList runs the loader once up front, but the Select is lazy. Each object is stored
            // in the cache, and gets its id, only when the result is enumerated, and it is stored
            // again on every further enumeration.
            return loader.GetByUniqueIds(systemIds)
                         .ToList()
                         .Select(s => StoredInCache(s));
        }

        /// <summary>
        /// Loads modelled systems of an intance
        /// </summary>
        /// <param name="instances">Instances with defined unique extIds</param>
        /// <returns>Collection of systems related to input instance</returns>
        public IEnumerable<IRelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instances)
        {
            // The outer ToList calls the loader once per instance right away. Each system arrives
            // as a pair whose second value becomes IsPrimary. The inner Select stores the system
            // in the cache only when Item is enumerated.
            return instances.Select(x => new { ID = x, Systems = loader.GetByInstanceExtId(this.resolveToModelledInstanceExtId(x)) })
                            .Select(instance => new RelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>
                                                      {
                                                          RelatedTo = instance.ID,

                                                          Item = instance.Systems.Select(system => new ModelledSystemInfo
                                                                                                       {
                                                                                                           Id = this.cache.Store(system.Item1),
                                                                                                           Status = RequestStatus.Existing,
                                                                                                           Description = system.Item1.Description,
                                                                                                           IsPrimary = system.Item2,
                                                                                                           BaseEquipmentUniqueId = system.Item1.BaseEquipmentUniqueId
                                                                                                       })
                                                      })
                            .ToList();
        }

        /// <summary>
        /// Loads systems in input planned systems and store related data to external object
        /// </summary>
        /// <param name="plannedSystemIds">Modelled IDs of planned systems related to external object</param>
        /// <returns>Collection of systems related to a planned system object</returns>
        public IEnumerable<IRelatedItem<ModelledSystemInfo, PlannedSystemId>> GetLinkedTo(IEnumerable<PlannedSystemId> plannedSystemIds)
        {
            // Every planned id is tried under these six disciplines, because a planned key is
            // resolved per discipline.
            var allDisciplines = new[]
                                 {
                                     Discipline.Mechanical, Discipline.Electrical, Discipline.Piping, Discipline.MechanicalType, Discipline.PipingType, Discipline.Unknown
                                 };

            // An empty planned id skips the resolver and gets PlannedSystemKey.Empty for all six
            // disciplines, which later gives it the status Empty.
            var info = plannedSystemIds.Select(x => new
                                                    {
                                                        ID = x,

                                                        PlannedKeys = allDisciplines.Select(d => new
                                                                                                 {
                                                                                                     ID   = x,
                                                                                                     Discipline = d,
                                                                                                     Key  = x != PlannedSystemId.Empty ? this.resolveToPlannedKey(x, d) : PlannedSystemKey.Empty
                                                                                                 })
                                                                                    .ToList()
                                                    })
                                       .ToList();

            // A planned id is sent to the loader only if no cached item with a non-empty key
            // matches one of its (discipline, key) pairs. For such ids all six pairs are sent,
            // empty keys included. Example: an id P whose non-empty Piping key K is already cached
            // under Piping is skipped.
            var toLoad = info.Where(x => !this.cache.Items.Any(ms => !ms.Key.IsEmpty && x.PlannedKeys.Any(ps => ps.Discipline == ms.Discipline && ms.Key == ps.Key)))
                             .ToList()
                             .SelectMany(x => x.PlannedKeys.Select(y => Tuple.Create(y.Discipline, y.Key)));

            // Storing here, before matching, is required because matches are looked up only in
            // cache.Items, which also holds systems cached by earlier calls.
            foreach (var item in this.loader.GetByPlannedKeys(toLoad)) this.cache.Store(item);

            // Only a Linked result keeps its cached object, which is stored again to get its id
            // and gets Status Existing and its own description. Every other status gets
            // ModelledSystemId.Empty, Status New, and MissingSystem or UnknownSystem as its
            // description.
            return info.Select(x =>
                               {
                                   // Matches are searched across the whole cache with the same
                                   // rule as the load filter, now that freshly loaded systems are
                                   // stored.
                                   var items = this.cache
                                                   .Items
                                                   .Where(ms => !ms.Key.IsEmpty && x.PlannedKeys.Any(ps => ps.Discipline == ms.Discipline && ms.Key == ps.Key))
                                                   .ToList();

                                   // One match gives Linked and several give Duplicated. No match
                                   // gives Empty when every key is empty, and NoMatches otherwise.
                                   // Example: two cached Piping items with key K make P
                                   // Duplicated.
                                   return new
                                          {
                                              x.ID,
                                              ModelledItems = items,
                                              x.PlannedKeys,

                                              LinkStatus = items.Count == 1
                                                               ? Status.Linked
                                                               : items.Count > 1
                                                                     ? Status.Duplicated
                                                                     : x.PlannedKeys.All(ps => ps.Key.IsEmpty) ? Status.Empty : Status.NoMatches
                                          };
                               })
                       .ToList()
                       .Select(x => new
                                    {
                                        x.ID,
                                        x.LinkStatus,
                                        LinkedItem = x.LinkStatus == Status.Linked ? x.ModelledItems.First() : default(TNativeObject)
                                    })
                       .ToList()
                       .Select(x => new RelatedItem<ModelledSystemInfo, PlannedSystemId>
                                    {
                                        RelatedTo = x.ID,

                                        Item = new ModelledSystemInfo
                                               {
                                                   Id = x.LinkStatus == Status.Linked ? cache.Store(x.LinkedItem) : ModelledSystemId.Empty,

                                                   Status = (x.LinkStatus == Status.Linked) ? RequestStatus.Existing : RequestStatus.New,
                                                   
                                                   Description = x.LinkStatus == Status.Linked
                                                                     ? x.LinkedItem.Description
                                                                     : x.LinkStatus == Status.Empty || x.LinkStatus == Status.Duplicated
                                                                           ? ModelledSystemsRepository<TNativeObject>.MissingSystem
                                                                           : ModelledSystemsRepository<TNativeObject>.UnknownSystem
                                               }
                                    })
                       .ToList();
        }

        /// <summary>
        /// Loads Extended id for input identity in cache
        /// </summary>
        /// <param name="id">Modelled identity</param>
        /// <returns>Extended ID</returns>
        public ModelledSystemExtId ResolveToExtID(ModelledSystemId id)
        {
            // Answered from the cache only, so the id must already be stored there, for example by
            // one of the loading methods above.
            return this.cache.ResolveToExtID(id);
        }

        /// <summary>
        /// Loads Key for input identity in cache
        /// </summary>
        /// <param name="id">Modelled identity</param>
        /// <returns>Key of entity</returns>
        public ModelledSystemKey ResolveToKey(ModelledSystemId id)
        {
            // Like ResolveToExtID, this is answered from the cache alone.
            return this.cache.ResolveToKey(id);
        }

        /// <summary>
        /// Retrieves stored instance from cache
        /// </summary>
        /// <param name="id">Modelled Id</param>
        /// <returns>Instance stored in cache</returns>
        public TNativeObject GetByID(ModelledSystemId id)
        {
            // Returns the cached object, and does not fall back to the loader.
            return this.cache.Retrieve(id);
        }

        /// <summary>
        /// Used by GetByUniqueIds. The Store call registers the object and returns the id placed in
        /// the result.
        /// </summary>
        private ModelledSystemInfo StoredInCache(TNativeObject systemInfo)
        {
            return new ModelledSystemInfo()
                   {
                       Id = this.cache.Store(systemInfo),
                       Status = RequestStatus.Existing,
                       Description = systemInfo.Description,
                       BaseEquipmentUniqueId = systemInfo.BaseEquipmentUniqueId
                   };
        }

        /// <summary>
        /// Outcome of matching one planned id against the cache. Only GetLinkedTo uses it, to
        /// choose Id, Status and Description.
        /// </summary>
        private enum Status
        {
            Linked = 0, Empty = 1, Duplicated = 2, NoMatches = 3
        }
    }
}
