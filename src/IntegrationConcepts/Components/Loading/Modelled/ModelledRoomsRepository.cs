/*
 * Serves modelled room information on top of a loader and a modelled room cache, and links planned
 * rooms to modelled rooms through a shared Key. GetLinkedTo resolves each planned room's key
 * through the planned room cache and reuses modelled rooms already cached. It fetches the rest in
 * one batch and stores each match in the cache to get its ID. GetByExtId loads by external ID and
 * accepts only a unique match. Key and external-ID lookups go to the cache, and derived classes
 * supply GetRelatedTo.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.Framework.Concepts;
using Infrastructure.Syntax;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.Loading.Planned;
using Integration.Concepts.Syntax;
using JetBrains.Annotations;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public abstract class ModelledRoomsRepository<TNativeObject> : IModelledRoomsRepository
        where TNativeObject : class, IModelledRoomContainer
    {
        /// <summary>
        /// Used here only to turn planned room IDs into keys in GetLinkedTo.
        /// </summary>
        private readonly IPlannedRoomsCache<IPlannedRoomContainer> plannedRoomsCache;

        protected ModelledRoomsRepository(IModelledRoomsLoader<TNativeObject> loader,
            IModelledRoomsCache<TNativeObject> cache, ResolveToModelledInstanceExtId resolveToExtIdFunc,
            IPlannedRoomsCache<IPlannedRoomContainer> plannedRoomsCache)
        {
            Loader = loader;
            Cache = cache;
            ResolveToExtIdFunc = resolveToExtIdFunc;
            this.plannedRoomsCache = plannedRoomsCache;
        }

        protected IModelledRoomsLoader<TNativeObject> Loader { get; }
        protected IModelledRoomsCache<TNativeObject> Cache { get; }
        /// <summary>
        /// Protected for derived classes; this base class does not call it.
        /// </summary>
        protected ResolveToModelledInstanceExtId ResolveToExtIdFunc { get; }

        public IEnumerable<IRelatedItem<ModelledRoomInfo, PlannedRoomId>> GetLinkedTo(
            IEnumerable<PlannedRoomId> plannedIds)
        {
            // ToList evaluates plannedIds and the cache scans once. An entry with an empty planned
            // key is never matched and is not searched for in the cache.
            var loaded = (
                from x in plannedIds
                select new
                {
                    ID = x,
                    PlannedRoomKey = plannedRoomsCache.ResolveToKey(x).Item1
                } into p
                select new
                {
                    p.ID,
                    PlannedDirectKey = p.PlannedRoomKey,
                    IsLoaded = !p.PlannedRoomKey.IsEmpty && Cache.Items.Any(m => m.Key.Equals(p.PlannedRoomKey)),
                    ModelledRoom = p.PlannedRoomKey.IsEmpty ? null : Cache.Items.FirstOrDefault(m => m.Key.Equals(p.PlannedRoomKey))
                }).ToList();

            // Only entries that have a key but no cached room go to the loader, all in a single
            // LoadByKeys call.
            var notYetLoaded = loaded
                .Where(x => x.IsLoaded == false && x.PlannedDirectKey.IsEmpty == false)
                .Select(x => x.PlannedDirectKey).ToList();

            var loadedRooms = Loader.LoadByKeys(notYetLoaded).AsList();

            // A room counts as available if it was cached or came back from the batch, and the
            // cached room wins. Example: key k1 cached, key k2 returned by the loader, and an
            // empty key give available, available and not available.
            var fullyLoaded = (from x in loaded
                select new
                {
                    x.ID,
                    alreadyLoaded = x.IsLoaded || loadedRooms.Any(room => room.Key.Equals(x.PlannedDirectKey)),
                    modelledRoom = x.ModelledRoom ?? loadedRooms.FirstOrDefault(room => room.Key.Equals(x.PlannedDirectKey))
                }).ToList();

            // This query is deferred, so Cache.Store runs only when the result is enumerated.
            // Store returns the existing ID for an equal ExtID, so enumerating again gives the
            // same IDs. Rooms that were just loaded are reported as AlreadyLoaded too.
            return from p in fullyLoaded
                select new RelatedItem<ModelledRoomInfo, PlannedRoomId>
                {
                    RelatedTo = p.ID,
                    Item = new ModelledRoomInfo
                    {
                        Id = p.alreadyLoaded ? Cache.Store(p.modelledRoom) : ModelledRoomId.Empty,
                        Status = p.alreadyLoaded ? RequestStatus.AlreadyLoaded : RequestStatus.NotAvailable,
                        Description = p.alreadyLoaded ? p.modelledRoom.Description : string.Empty
                    }
                };
        }

        public ModelledRoomKey ResolveToKey(ModelledRoomId id)
        {
            return Cache.ResolveToKey(id);
        }

        public ModelledRoomExtId ResolveToExtId(ModelledRoomId id)
        {
            return Cache.ResolveToExtId(id);
        }

        public Result<ModelledRoomInfo> GetByExtId(ModelledRoomExtId extId)
        {
            var modelledRooms = Loader.LoadBy(new[] {extId}).ToList();

            // A single match is stored in the cache and returned with status Existing.
            if (modelledRooms.Count == 1)
            {
                return Result<ModelledRoomInfo>.OK(
                    modelledRooms.Select(room => new ModelledRoomInfo {Id = Cache.Store(room),
                    Description = room.Description, Status = RequestStatus.Existing}).First());
            }

            if (modelledRooms.Any())
            {
                // Aggregate needs a non-empty sequence, which the Any check guarantees. Two rooms
                // described A and B produce "A", "B".
                var modelledRoomDescriptions =
                    modelledRooms.Select(x => $"\"{x.Description}\"").Aggregate((res, next) => res + ", " + next);
                return Result<ModelledRoomInfo>.Error(
                    $"There are multiple Rooms with the same ID in the model:\n\t{modelledRoomDescriptions}.");
            }

            return Result<ModelledRoomInfo>.Error($"There are no Rooms with the requested ID ({extId}) in the model.");
        }

        /// <summary>
        /// Derived classes map modelled instance IDs to their related rooms.
        /// </summary>
        public abstract IEnumerable<IRelatedItem<ModelledRoomInfo, ModelledInstanceId>> GetRelatedTo(
            IEnumerable<ModelledInstanceId> instanceIds);
    }
}
