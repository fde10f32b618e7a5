/*
 * Applies a room match result to both systems by overriding the three outcome hooks of
 * SyncExecuter. Linked rooms go through the base sync; when the model is to be updated, the
 * Bimplus room's recorded changes are sent with a blocking UpdateRoomAsync call. Rooms that exist
 * only in Bimplus become new local Rooms in the current project when creation is enabled. Rooms
 * that exist only locally are deleted through the deletion service when deletion is enabled,
 * except those in the room program. Each hook returns whether its item was handled.
 */
using Integration.Bimplus.AttributeConfigurations;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Syncing.Executer;
using Integration.Concepts.Syncing;
using Integration.Bimplus.Http;
using Microsoft.Extensions.Options;
using Domain;
using Integration.Bimplus.ConfigSettings;
using Domain.Services.Rooms;
using Domain.Services;
using Infrastructure.Tasks;
using System;

namespace Integration.Bimplus.Rooms
{
    public class BimplusRoomSyncExecuter : SyncExecuter<IExternalRoom, Room>
    {
        private readonly IRoomDeletionService roomDeletionService;
        private readonly IBimplusApi api;
        private readonly IOptions<BimplusSyncOptions> bimplusSyncConfig;
        private readonly IProjectService project;

        public BimplusRoomSyncExecuter(ISyncMatchFactory syncManagerFactory, IRoomDeletionService roomDeletionService, IBimplusApi api, IOptions<BimplusSyncOptions> bimplusSyncConfig, IProjectService project) : base(syncManagerFactory)
        {
            this.roomDeletionService = roomDeletionService;
            this.api = api;
            this.bimplusSyncConfig = bimplusSyncConfig;
            this.project = project;
        }

        protected override bool OnLinked(ILinkedItem<IExternalRoom, Room> item, Concepts.Syncing.ISyncManager<IExternalRoom, Room> syncManager, SyncExecuterOptions options, SyncExecuterResult<IExternalRoom, Room> result)
        {
            // With neither update flag set, the linked pair is left untouched and reported as
            // handled.
            if (options.UpdateModel || options.UpdateGaltenix)
            {
                // The base sync runs first because its SetElementValue calls are what record the
                // changes sent below.
                bool success = base.OnLinked(item, syncManager, options, result);
                if (options.UpdateModel)
                {
                    var bimplusRoom = (BimplusRoom)item.ExternalElement;
                    if (bimplusRoom.IsEditable)
                    {
                        if (bimplusRoom.HasUpdates())
                        {
                            // The returned flag reflects only the base sync. An exception from
                            // UpdateRoomAsync propagates out of this hook.
                            var @object = bimplusRoom.GetChanges();
                            AsyncHelper.RunSync(() => api.UpdateRoomAsync(bimplusSyncConfig.Value.TeamSlug, new Guid(bimplusRoom.Id), @object));
                        }
                       
                    }
                }

                return success;
            }
            return true;
        }

        protected override bool OnExistsOnlyInExternalSystem(IExternalRoom item, ISyncManager<IExternalRoom, Room> syncManager, SyncExecuterOptions options, SyncExecuterResult<IExternalRoom, Room> result)
        {
            if (!options.CreateInGaltenix)
            {
                return false;
            }

            // The new room is bound to the current project before its attribute data is copied in.
            var model = new Room
            {
                ProjectId = project.GetCurrentProject().Id
            };

            // The room is added to the result only when the data sync succeeds; otherwise it is
            // not recorded.
            if (syncManager.SyncItemData(model, item, true, true, false))
            {
                result.AddedToGaltenix.Add(LinkedItem.Create(item, model));
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override bool OnExistsOnlyInGaltenix(Room item, ISyncManager<IExternalRoom, Room> syncManager, SyncExecuterOptions options, SyncExecuterResult<IExternalRoom, Room> result)
        {
            if (options.DeleteFromGaltenix)
            {
                // Rooms that are part of the room program are never deleted and are reported as
                // not handled.
                if (item.InRoomProgram)
                {
                    return false;
                }

                if (roomDeletionService.DeleteRooms(new[] { item }))
                {
                    result.DeletedFromGaltenix.Add(item);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // When deletion is not enabled, the room is kept and reported as handled.
            return true;
        }
    }
}
