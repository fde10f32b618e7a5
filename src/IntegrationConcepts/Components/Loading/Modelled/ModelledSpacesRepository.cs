/*
 * Looks up modelled spaces either by modelled instance or by planned room. Incoming ids are first
 * turned into loader keys: an external id from the injected delegate, or a key from the
 * planned-rooms cache. The loader is called in one batch, and every space found is registered in
 * the shared spaces cache through Store, whose return value becomes the result's Id. Each input id
 * gets a ModelledSpaceInfo: Existing when a space was found, otherwise Unknown with
 * ModelledSpaceId.Empty and an empty description.
 */
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Loading.Planned;
using Integration.Concepts.Syntax;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public class ModelledSpacesRepository<TNativeObject> : IModelledSpacesRepository
        where TNativeObject : class, IModelledSpaceContainer
    {
        private readonly IModelledSpacesLoader<TNativeObject> loader;
        private readonly IModelledSpacesCache<TNativeObject> cache;
        private readonly ResolveToModelledInstanceExtId resolveToExtIdFunc;
        private readonly IPlannedRoomsCache<IPlannedRoomContainer> plannedRoomsCache;

        public ModelledSpacesRepository(IModelledSpacesLoader<TNativeObject> loader, 
                                        IModelledSpacesCache<TNativeObject> cache, 
                                        ResolveToModelledInstanceExtId resolveToExtIdFunc, 
                                        IPlannedRoomsCache<IPlannedRoomContainer> plannedRoomsCache)
        {
            this.loader = loader;
            this.cache = cache;
            this.resolveToExtIdFunc = resolveToExtIdFunc;
            this.plannedRoomsCache = plannedRoomsCache;
        }
        public IEnumerable<IRelatedItem<ModelledSpaceInfo, ModelledInstanceId>> GetRelatedTo(IEnumerable<ModelledInstanceId> instanceIds)
        {
            // Built as a list once, so the delegate runs one time per id and the same ordered list
            // feeds both the loader call and the Zip below.
            var instanceIdsExtIds = instanceIds.Select(x => new { ID = x, ExtID = resolveToExtIdFunc(x) }).ToList();
            // The loader results are matched to the inputs only by position. If the loader returns
            // fewer entries, Zip stops early and the remaining ids get no result.
            var modelledSpacesExitingInModel = loader.LoadByInstExtIds(instanceIdsExtIds.Select(x => x.ExtID));

            // Zip is deferred, so cache.Store runs only while the caller enumerates the result,
            // and runs again on every later enumeration. The Take branch stores the found space
            // and reports it Existing. The Else branch builds the Unknown placeholder.
            return instanceIdsExtIds
                .Zip(modelledSpacesExitingInModel,
                    (instance, ext) => new RelatedItem<ModelledSpaceInfo, ModelledInstanceId>
                    {
                        RelatedTo = instance.ID,
                        Item = ext.Item2.Take(space => new ModelledSpaceInfo
                        {
                            Id = cache.Store(space),
                            Status = RequestStatus.Existing,
                            Description = space.Description
                        })
                        .Else(() => new ModelledSpaceInfo
                        {
                            Id = ModelledSpaceId.Empty,
                            Status = RequestStatus.Unknown,
                            Description = string.Empty
                        })
                    });
        }

        public IEnumerable<IRelatedItem<ModelledSpaceInfo, PlannedRoomId>> GetLinkedTo(IEnumerable<PlannedRoomId> plannedIds)
        {
            // Each planned id is mapped to its planned key, and that key is matched against Key on
            // the cached modelled spaces. An empty key is never looked up, so it stays unloaded
            // and has no space.
            var id2Key = plannedIds.Select(x => new { ID = x, PlannedKeySpace = plannedRoomsCache.ResolveToKey(x).Item2 })
                                    .Select(p =>
                                        new
                                        {
                                            ID = p.ID,
                                            PlannedKey = p.PlannedKeySpace,
                                            IsModelledRoomLoaded = !p.PlannedKeySpace.IsEmpty && cache.Items.Any(m => m.Key.Equals(p.PlannedKeySpace)),
                                            ModelledSpace = p.PlannedKeySpace.IsEmpty ? default(TNativeObject) : cache.Items.FirstOrDefault(m => m.Key.Equals(p.PlannedKeySpace))
                                        }
                                    ).ToList();

            // Only non-empty keys that the cache lacks are sent to the loader. Example: ids A, B
            // and C with keys k1 (cached), k2 (not cached) and empty give [k2].
            var keysFromCacheMissing = id2Key.Where(x => !x.IsModelledRoomLoaded && !x.PlannedKey.IsEmpty).Select(x => x.PlannedKey).ToList();
            var loadedSpaces = loader.LoadByKeys(keysFromCacheMissing).AsList();

            // Combines cache hits with loader hits. Continuing the example, if the loader returns
            // a space keyed k2, B becomes loaded with that space, while C stays unloaded.
            var finalIds2Items = id2Key.Select(x => new
                                        {
                                            ID = x.ID,
                                            PlannedKey = x.ID,
                                            IsModelledRoomLoaded = x.IsModelledRoomLoaded || loadedSpaces.Any(loaded => loaded.Key.Equals(x.PlannedKey)),
                                            ModelledSpace = x.ModelledSpace ?? loadedSpaces.FirstOrDefault(loaded => loaded.Key.Equals(x.PlannedKey))
                                        }).ToList();

            // Deferred like GetRelatedTo, so spaces are stored and get their Id only while the
            // result is enumerated. A and B come out Existing, and C comes out Unknown.
            var items = finalIds2Items.Select(p => new RelatedItem<ModelledSpaceInfo, PlannedRoomId>
            {
                RelatedTo = p.ID,
                Item = new ModelledSpaceInfo
                {
                    Id = p.IsModelledRoomLoaded ? cache.Store(p.ModelledSpace) : ModelledSpaceId.Empty,
                    Status = p.IsModelledRoomLoaded ? RequestStatus.Existing : RequestStatus.Unknown,
                    Description = p.IsModelledRoomLoaded ? p.ModelledSpace.Description : string.Empty
                }
            });

            return items;
        }

        /// <summary>
        /// Maps an id returned by Store back to the stored space's key, using the spaces cache.
        /// </summary>
        public ModelledRoomKey ResolveToKey(ModelledSpaceId spaceId)
        {
            return cache.ResolveToKey(spaceId);
        }
    }
}
