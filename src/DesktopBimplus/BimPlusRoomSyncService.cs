using System;
using System.Linq;
using System.Threading.Tasks;
using Domain;
using Domain.Services;
using Frontend.Integration.ConnectionStatus;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing.Executer;

namespace Desktop.Bimplus
{
    /// <summary>
    /// Synchronises the rooms of the current project with the rooms of the connected Bimplus
    /// project: the rooms are read with the attributes of the chosen configuration, matched with
    /// the remote rooms and handled by the room sync executer, off the calling thread.
    /// </summary>
    public class BimPlusRoomSyncService : IBimPlusRoomSyncService
    {
        private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
        private readonly IDbItemBuilder<Room> roomBuilder;
        private readonly IProjectService projectService;
        private readonly SyncExecuter<IExternalRoom, Room> syncExecuter;

        public BimPlusRoomSyncService(IFrontendExternalDataSourceRegistry dataSourceRegistry, IDbItemBuilder<Room> roomBuilder, IProjectService projectService, SyncExecuter<IExternalRoom, Room> syncExecuter)
        {
            this.dataSourceRegistry = dataSourceRegistry;
            this.roomBuilder = roomBuilder;
            this.projectService = projectService;
            this.syncExecuter = syncExecuter;
        }

        public Task<SyncExecuterResult<IExternalRoom, Room>> SyncAsync(IProgress<SyncExecuterProgress>? progressNotifier, SyncExecuterOptions options)
        {
            return Task.Run(() =>
            {
                var roomHandler = dataSourceRegistry.GetCurrentDataSource()?.GetObjectHandler<Room, IExternalRoom>()
                    ?? throw new InvalidOperationException("No connected data source has rooms to synchronise.");

                var rooms = roomBuilder
                    .Filter(RoomFilters.FilterByProject(projectService.GetCurrentProject().Id))
                    .WithAttributes(roomBuilder.GetDefaultAttributeDefinitions())
                    .WithAttributes(options.AttributeConfiguration?.AllGaltenixDbAttributes.OfType<AttributeDefinition>() ?? Enumerable.Empty<AttributeDefinition>())
                    .Get();

                return syncExecuter.Execute(rooms, roomHandler.GetExternalItems(), options, progressNotifier);
            });
        }
    }
}
