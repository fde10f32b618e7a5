/*
 * Entry point for matching local Room records against the rooms of the configured Bimplus team and
 * project. External rooms are fetched from the API on each call and wrapped as BimplusRoom. A sync
 * manager, built lazily from the room attribute configuration, matches them against local rooms.
 * OnDataSourceChanged replaces that lazy manager so the next match builds a new one; the
 * constructor calls it, so managerLazy is always set. Room-group, room-level and spatial-structure
 * queries throw NotImplementedException.
 */
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.Tasks;
using Integration.Bimplus.AttributeConfigurations;
using Integration.Bimplus.ConfigSettings;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Model;
using Integration.Concepts.Syncing;
using Microsoft.Extensions.Options;
using Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Integration.Bimplus.Rooms
{
    public class BimplusRoomHandler : IExternalRoomHandler
    {
        private readonly BimplusRoomAttributeManager bimplusRoomAttributes;
        private readonly IBimplusApi api;
        private readonly BimplusSyncOptions syncConfig;
        private readonly ISyncMatchFactory syncManagerFactory;
        private Lazy<ISyncManager<IExternalRoom, Room>> managerLazy;

        public BimplusRoomHandler(IBimplusApi api, IOptions<BimplusSyncOptions> syncConfig, IBimplusAttributeConfigurationProvider attributeConfigurationProvider, ISyncMatchFactory syncManagerFactory, BimplusRoomAttributeManager bimplusRoomAttributes)
        {
            // The configuration is fetched once, and this instance keeps using that object for all
            // matching.
            AttributeConfiguration = attributeConfigurationProvider.GetCurrentRoomAttributeConfiguration();
            this.bimplusRoomAttributes = bimplusRoomAttributes;
            this.api = api;
            this.syncConfig = syncConfig.Value;
            this.syncManagerFactory = syncManagerFactory;
            OnDataSourceChanged();
        }

        public IAttributeConfiguration AttributeConfiguration { get; }
        public IExternalAttributeManager ExternalAttributeManager => bimplusRoomAttributes;


        public IEnumerable<IExternalRoom> GetExternalItems()
        {
            return GetExternalRooms();
        }

        public ISyncMatchResult<IExternalRoom, Room> GetMatchResult(IEnumerable<Room> items)
        {
            return GetMatchResult(items, GetExternalRooms());
        }

        public ISyncMatchResult<IExternalRoom, Room> GetMatchResult(IEnumerable<Room> items, IEnumerable<IExternalRoom> externalItems)
        {
            // Materialized so the checks and the match do not enumerate the input more than once.
            items = items.AsList();
            if (items.Any())
            {
                var keyAttributeDefinition = AttributeConfiguration.KeyAttributeDefinition.GaltenixAttributeDefinition;
                // Only the first room is checked, on the assumption that all rooms were loaded
                // alike. An empty list skips the check.
                if (!items.First().HasAttribute(keyAttributeDefinition))
                {
                    throw new InvalidOperationException($"Key attribute '{keyAttributeDefinition.StringId}' must be loaded on the db items to be able to perform the matching");
                }
            }

            // The cast throws if externalItems holds any IExternalRoom that is not a BimplusRoom.
            return managerLazy.Value.Match(items, externalItems.Cast<BimplusRoom>(), false);
        }

        public RoomGroupQueryResult GetSpaceCountAndAreaForRoomsInRoomGroup(RoomGroup roomGroup, IEnumerable<Room> roomsInGroup)
        {
            throw new NotImplementedException("Sync based on roomgroups not supported for Bimplus yet");
        }

        public IEnumerable<RoomLevelQueryResult> GetSpaceCountAndAreaForRoomsInRoomLevels(IEnumerable<RoomLevel> roomLevels)
        {
            throw new NotImplementedException("Sync based on room functions not supported for Bimplus yet");
        }

        public IEnumerable<IExternalSpatialStructure> GetSpatialStructure()
        {
            throw new NotImplementedException("Sync based on spatial structure not supported for Bimplus yet");
        }

        /// <summary>
        /// Any manager already created is discarded, and the next Value access rebuilds it from
        /// AttributeConfiguration.
        /// </summary>
        public void OnDataSourceChanged()
        {
            managerLazy = new Lazy<ISyncManager<IExternalRoom, Room>>(() => syncManagerFactory.GetSyncManager<IExternalRoom, Room>(AttributeConfiguration));
        }

        private IEnumerable<BimplusRoom> GetExternalRooms()
        {
            // Blocks the calling thread until the API call completes.
            return AsyncHelper.RunSync(() => GetExternalRoomsAsync());
        }

        private async Task<IEnumerable<BimplusRoom>> GetExternalRoomsAsync()
        {
            // TeamSlug and ProjectId come from the options captured at construction.
            var rooms = await api.GetRoomsAsync(syncConfig.TeamSlug, syncConfig.ProjectId) ;

            return rooms.Select(r => new BimplusRoom(r)).AsList();
        }
    }
}
