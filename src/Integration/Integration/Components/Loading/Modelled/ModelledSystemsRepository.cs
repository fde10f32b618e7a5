/*
 * Turns modelled systems from a loader into ModelledSystemInfo records, storing each native object
 * in a shared cache and reporting the id the cache returns. Lookups by selection, external ids and
 * instances go to the loader, while GetLinkedTo matches planned system ids only against objects
 * already in the cache. The ModelledSystemId lookups resolve through that same cache.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Services.Types;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Concepts.LoadingServices;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public class ModelledSystemsRepository<TNativeObject> : IModelledSystemsRepository<TNativeObject>
        where TNativeObject : class, IModelledSystemContainer
    {
        private readonly IModelledSystemsLoader<TNativeObject> loader;
        private readonly IModelledSystemsCache<TNativeObject> cache;
        private readonly ResolveToModelledInstanceExtId resolveToModelledInstanceExtId;
        private readonly ResolveToPlannedSystemKey resolveToPlannedKey;

        /// <summary>
        /// Used for planned systems whose keys are all empty or that match more than one cached
        /// system; UNKNOWN_SYSTEM is used when keys exist but nothing matches.
        /// </summary>
        private const string MISSING_SYSTEM = "(None)";
        private const string UNKNOWN_SYSTEM = "(NotFound)";

        public ModelledSystemsRepository(IModelledSystemsLoader<TNativeObject> loader, 
            IModelledSystemsCache<TNativeObject> cache,
            ResolveToModelledInstanceExtId resolveToModelledInstanceExtId, 
            ResolveToPlannedSystemKey resolveToPlannedKey)
        {
            this.loader = loader;
            this.cache = cache;
            this.resolveToModelledInstanceExtId = resolveToModelledInstanceExtId;
            this.resolveToPlannedKey = resolveToPlannedKey;
        }

        public IEnumerable<ModelledSystemInfo> GetSelected()
        {
            // ToList runs the loader query once, but the Select after it stays deferred, so
            // cache.Store runs only when the caller enumerates the result, and again on each
            // further enumeration.
            return loader
                .GetSelectedSystems()
                .ToList()
                .Select(s => StoredInCache(s));
        }

        public IEnumerable<ModelledSystemInfo> GetByUniqueIds(IEnumerable<ModelledSystemExtId> systemIds)
        {
            return loader
                .GetByUniqueIds(systemIds)
                .ToList()
                .Select(s => StoredInCache(s));
        }

        public IEnumerable<IRelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instances)
        {
            // The outer ToList calls the loader for every instance at once, but each Item is a
            // deferred Select, so its systems reach the cache only when that Item is enumerated;
            // Item2 of each loaded pair becomes IsPrimary.
            return instances
                .Select(x => new { ID = x, Systems = loader.GetByInstanceExtId(resolveToModelledInstanceExtId(x)) })
                .Select(instance => new RelatedItem<IEnumerable<ModelledSystemInfo>, ModelledInstanceId>
                {
                    RelatedTo = instance.ID,
                    Item = instance.Systems.Select(system => new ModelledSystemInfo
                    {
                        Id = cache.Store(system.Item1),
                        Status = RequestStatus.Existing,
                        Description = system.Item1.Description,
                        IsPrimary = system.Item2
                    })
                })
                .ToList();
        }

        /// <summary>
        /// Checked in order: exactly one match is Linked, stored in the cache and given its
        /// description; more than one is Duplicated; none with all keys empty is Empty; otherwise
        /// NoMatches. Only Linked gets a real id and Existing status. For example, if only the
        /// Electrical key resolves and two cached Electrical systems carry it, the result is
        /// Duplicated, with an empty id and "(None)".
        /// </summary>
        public IEnumerable<IRelatedItem<ModelledSystemInfo, PlannedSystemId>> GetLinkedTo(IEnumerable<PlannedSystemId> plannedSystemIds)
        {
            Discipline[] allDisciplines = { Discipline.Mechanical, Discipline.Electrical, Discipline.Piping };
            // Each planned id gets one key per discipline, three in all; an empty id gets three
            // empty keys without calling the resolver. A cached system matches when its key is
            // non-empty and equals the key resolved for its own discipline. Each ToList finishes a
            // stage for all ids, so every scan of cache.Items ends before the last stage calls
            // cache.Store.
            return plannedSystemIds
                .Select(x => new { ID = x, PlannedKeys = allDisciplines.Select(d => new { ID = x, Discipline = d, Key = x == PlannedSystemId.Empty ? PlannedSystemKey.Empty : resolveToPlannedKey(x, d) }).ToList() })
                .ToList()
                .Select(x => new { x.ID, ModelledItems = cache.Items.Where(ms => !ms.Key.IsEmpty && x.PlannedKeys.Any(ps => ps.Discipline == ms.Discipline && ms.Key == ps.Key)).ToList(), x.PlannedKeys })
                .ToList()
                .Select(x => new
                {
                    ID = x.ID,
                    ModelledSystem = x.ModelledItems.Count == 1 ? x.ModelledItems.First() : default(TNativeObject),
                    LinkStatus = x.ModelledItems.Count == 1 ? Status.Linked
                    : x.ModelledItems.Count > 1 ? Status.Duplicated
                    : x.PlannedKeys.All(ps => ps.Key.IsEmpty) ? Status.Empty
                    : Status.NoMatches
                })
                .ToList()
                .Select(x => new RelatedItem<ModelledSystemInfo, PlannedSystemId>
                {
                    RelatedTo = x.ID,
                    Item = new ModelledSystemInfo
                    {
                        Id = x.LinkStatus == Status.Linked ? cache.Store(x.ModelledSystem) : ModelledSystemId.Empty,
                        Status = x.LinkStatus == Status.Linked ? RequestStatus.Existing : RequestStatus.Unknown,
                        Description = x.LinkStatus == Status.Linked ? x.ModelledSystem.Description
                        : x.LinkStatus == Status.Empty || x.LinkStatus == Status.Duplicated ? MISSING_SYSTEM
                        : UNKNOWN_SYSTEM
                    }
                }).ToList();
        }

        /// <summary>
        /// Shared by GetSelected and GetByUniqueIds; IsPrimary keeps its default here.
        /// </summary>
        private ModelledSystemInfo StoredInCache(TNativeObject systemInfo)
        {
            return new ModelledSystemInfo()
            {
                Id = cache.Store(systemInfo),
                Status = RequestStatus.Existing,
                Description = systemInfo.Description
            };
        }

        /// <summary>
        /// These three delegate to the cache, so they find only ids it holds.
        /// </summary>
        public ModelledSystemExtId ResolveToExtID(ModelledSystemId id)
        {
            return cache.ResolveToExtID(id);
        }

        public ModelledSystemKey ResolveToKey(ModelledSystemId id)
        {
            return cache.ResolveToKey(id);
        }

        public TNativeObject GetByID(ModelledSystemId id)
        {
            return cache.Retrieve(id);
        }

        private enum Status { Linked, Empty, Duplicated, NoMatches }
    }
}
