/*
 * Resolves planned systems from modelled system ids, planned occurrence ids or external ids and
 * reports one result per input, in input order. Native objects come from the loader when they are
 * not already in the cache. Every linked object is passed through cache.Store, which hands out the
 * PlannedSystemId placed in the result. The cache is the shared state: GetByID, ResolveToExtId and
 * ResolveToKey only find objects that a lookup has stored earlier. Each result carries a status:
 * Linked, NotFound when an identifier was given but matched nothing, or NotSpecified when no
 * identifier was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedSystemsRepository<TNativeObject> : IPlannedSystemsRepository<TNativeObject>, IPlannedSystemsRepository
        where TNativeObject : class, IPlannedSystemContainer
    {

        #region Constructor
		public PlannedSystemsRepository(
            IPlannedSystemsLoader<TNativeObject> loader, 
            IPlannedSystemsCache<TNativeObject> cache,
            Func<ModelledSystemId, ModelledSystemKey> resolveToKeyFunc,
            Func<PlannedOccurrenceId, PlannedSystemExtId> resolveToExtID,
            Func<TNativeObject, PlannedSystemRead> convertFunc)
        {
            this.loader = loader;
            this.cache = cache;
            this.resolveToKeyFunc = resolveToKeyFunc;
            this.resolveToExtID = resolveToExtID;
            this.convertFunc = convertFunc;
        }
        #endregion

        #region Get PlannedSystems
        public IEnumerable<IRelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, ModelledSystemId>> GetLinkedTo(IEnumerable<ModelledSystemId> modelledSystemIds)
        {
            // Empty ids become ModelledSystemKey.Empty without calling resolveToKeyFunc. An id
            // that resolves to an empty key is later treated the same way.
            var modelledSystems = modelledSystemIds.Select(x => new { ID = x, Key = x.IsEmpty() ? ModelledSystemKey.Empty : resolveToKeyFunc(x) }).ToList();

            // Distinct non-empty keys are grouped by discipline, so the loader is called once per
            // discipline. For example, keys A(Elec), B(Elec), A(Elec) and C(Mech) give two calls:
            // Elec with A and B, and Mech with C.
            var systemByDiscipline = modelledSystems
                .Where(x => !x.Key.IsEmpty)
                .Select(x => x.Key).Distinct().ToList()
                .GroupBy(key => key.Discipline)
                .Select(g => new { Discipline = g.Key, Systems = g })
                .ToList();

            var plannedSystems = new List<TNativeObject>();

            foreach (var query in systemByDiscipline)
            {
                var systems = loader.LoadByKeys(query.Systems, query.Discipline).ToList();

                plannedSystems.AddRange(systems);
            }

            // A loaded object matches when its key for the input's discipline equals the input
            // key, and the first match wins. Duplicate inputs each call cache.Store, and every one
            // of them is reported.
            return modelledSystems.Select(m => 
                new {
                    ID = m.ID,
                    Key = m.Key,
                    IsLinked = !m.Key.IsEmpty && plannedSystems.Any(p => p.GetKey(m.Key.Discipline).Equals(m.Key)),
                    Planned = m.Key.IsEmpty ? null : plannedSystems.FirstOrDefault(p => p.GetKey(m.Key.Discipline).Equals(m.Key)),
                }).ToList().Select(m =>
                    new RelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, ModelledSystemId> {
                        RelatedTo = m.ID,
                        Item = Tuple.Create(
                            new PlannedSystemInfo
                            {
                                Id = m.IsLinked ? cache.Store(m.Planned) : PlannedSystemId.Empty,
                                Status = m.IsLinked ? RequestStatus.Linked : (!m.Key.IsEmpty ? RequestStatus.NotFound : RequestStatus.NotSpecified),
                                Description = m.IsLinked ? m.Planned.Description : (!m.Key.IsEmpty ? UNKNOWN_SYSTEM : MISSING_SYSTEM)
                            },
                            m.IsLinked ? m.Planned.SystemComponent : Maybe<PlannedOccurrenceExtId>.Nothing)
                    }).ToList();
        }

        /// <summary>
        /// Looks only in the cache and never calls the loader, so systems that have not yet been
        /// stored report NotFound. An empty external id also gives NotFound, not NotSpecified. The
        /// last Select is not materialised, so cache.Store runs again each time the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<IRelatedItem<PlannedSystemInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrences)
        {
            return occurrences
                .Select(x => new { ID = x, SystemExtId = resolveToExtID(x) })
                .Select(x => new
                {
                    ID = x.ID,
                    IsLoaded = !x.SystemExtId.IsEmpty() && cache.Items.Any(s => x.SystemExtId.Equals(s.ExtID)),
                    SystemExtId = x.SystemExtId
                })
                .Select(x => new
                {
                    ID = x.ID,
                    IsLoaded = x.IsLoaded,
                    System = !x.IsLoaded ? null :
                        cache.Items.First(s => x.SystemExtId.Equals(s.ExtID))
                })
                .ToList()
                .Select(x =>
                    new RelatedItem<PlannedSystemInfo, PlannedOccurrenceId>
                    {
                        RelatedTo = x.ID,
                        Item = new PlannedSystemInfo
                        {
                            Id = x.IsLoaded ? cache.Store(x.System) : PlannedSystemId.Empty,
                            Status = x.IsLoaded ? RequestStatus.Linked : RequestStatus.NotFound,
                            Description = x.IsLoaded ? x.System.Description : UNKNOWN_SYSTEM
                        }
                    });
        }
        #endregion

        #region Get By ExternalId
        /// <summary>
        /// Cache hits are found first. Only the distinct non-empty external ids that are missing go
        /// to the loader, in one FetchByExtIds call. Example: E1 cached, E2 fetched, an empty id,
        /// and E3 not returned give Linked, Linked, NotSpecified "(None)" and NotFound
        /// "(NotFound)".
        /// </summary>
        public IEnumerable<IRelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, PlannedSystemExtId>> GetByExtIds(IEnumerable<PlannedSystemExtId> externalIdOrEmptyEntries)
        {
            var allBySystemsExtIds = externalIdOrEmptyEntries.Select(id => new
            {
                ExtId = id,
                Item = id.IsEmpty() ? null : cache.Items.FirstOrDefault(c => c.ExtID.Equals(id))
            })
            .ToList();

            var missingExtIds = allBySystemsExtIds
                .Where(x => !x.ExtId.IsEmpty() && x.Item == null)
                .Select(x => x.ExtId)
                .Distinct()
                .ToList();

            var loadedItems = new List<TNativeObject>();
            if (missingExtIds.Any())
            {
                var systems = loader.FetchByExtIds(missingExtIds).ToList();

                loadedItems.AddRange(systems);
            }

            // ToList forces cache.Store to run here, once per fetched object.
            var loadedAndCachedSystems = loadedItems.Select(x => new
            {
                Id = cache.Store(x),
                System = x
            }).ToList();

            // Cache hits are stored again to obtain their id. Other entries take the first fetched
            // object with a matching ExtID, or fall back to an empty id with a null system. The
            // status and description then depend only on whether that id is empty.
            return allBySystemsExtIds
                .Select(x => new
                {
                    ExtId = x.ExtId,
                    Item = (x.Item != null) ?
                        new
                        {
                            Id = cache.Store(x.Item),
                            System = x.Item,
                        } :
                        loadedAndCachedSystems.Where(f => f.System.ExtID.Equals(x.ExtId)).DefaultIfEmpty(new { Id = PlannedSystemId.Empty, System = (TNativeObject)null }).First()
                }).ToList().Select(x => new RelatedItem<Tuple<PlannedSystemInfo, Maybe<PlannedOccurrenceExtId>>, PlannedSystemExtId>
                {
                    RelatedTo = x.ExtId,
                    Item = Tuple.Create(new PlannedSystemInfo
                {
                    Id = x.Item.Id,
                    Description = !x.Item.Id.IsEmpty() ? x.Item.System.Description : (!x.ExtId.IsEmpty() ? UNKNOWN_SYSTEM : MISSING_SYSTEM),
                    Status = !x.Item.Id.IsEmpty() ?
                                    RequestStatus.Linked :
                                    (!x.ExtId.IsEmpty() ?
                                        RequestStatus.NotFound : RequestStatus.NotSpecified)
                },
                (!x.Item.Id.IsEmpty() ? x.Item.System.SystemComponent : Maybe<PlannedOccurrenceExtId>.Nothing))
                }).ToList();
        } 
        #endregion

        #region Convert
        /// <summary>
        /// Explicit interface member that returns the cached native object itself. It throws when
        /// the id was never stored, instead of returning null.
        /// </summary>
        TNativeObject IPlannedSystemsRepository<TNativeObject>.GetByID(PlannedSystemId internalId)
        {
            var ret = cache.Retrieve(internalId);

            if (ret == null)
                throw new ApplicationException($"The System is not in the cache (id=\"{internalId}\")");

            return ret;
        }

        public PlannedSystemRead GetByID(PlannedSystemId systemId)
        {
            // An empty id returns PlannedSystemRead.Empty without touching the cache.
            if (systemId.IsEmpty())
                return PlannedSystemRead.Empty;

            // The cached native object is handed to convertFunc to build the read model.
            return convertFunc(cache.Retrieve(systemId));
        }

        public PlannedSystemExtId ResolveToExtId(PlannedSystemId id)
        {
            return cache.ResolveToExtID(id);
        }

        public PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline)
        {
            return cache.ResolveToKey(id, discipline);
        }
        #endregion

        #region Fields 
		/// <summary>
		/// The cache is shared across all lookup methods and holds the objects whose ids this
		/// repository hands out.
		/// </summary>
		private readonly IPlannedSystemsLoader<TNativeObject> loader;
        private readonly IPlannedSystemsCache<TNativeObject> cache;
        private readonly Func<ModelledSystemId, ModelledSystemKey> resolveToKeyFunc;
        private readonly Func<PlannedOccurrenceId, PlannedSystemExtId> resolveToExtID;
        private readonly Func<TNativeObject, PlannedSystemRead> convertFunc;
        #endregion

        
        /// <summary>
        /// Description for entries where no identifier was given (NotSpecified). UNKNOWN_SYSTEM is
        /// used when an identifier was given but no system was found (NotFound).
        /// </summary>
        const string MISSING_SYSTEM = "(None)";
        const string UNKNOWN_SYSTEM = "(NotFound)";

    }
}
