using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Rooms.ImportRooms.ViewModel;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Ifc;

namespace Frontend.Integration.ExternalDataSources.Bim360.Rooms
{
    /// <summary>
    /// Creates a level per imported level and a room per external space on it, then takes the
    /// space's configured attribute values into the room.
    /// </summary>
    public class RoomImporter
    {
        private readonly CreateRoomLevelInDbHelper levelHelper;
        private readonly IfcSyncManager<IExternalRoom, Room> syncManager;
        private readonly IAttributeConfiguration attributeConfiguration;
        private readonly IDbItemPersister<Room> roomPersister;
        private readonly DbItemBuilder<Room> roomBuilder;
        private readonly bool disableEditRoomNames;

        public RoomImporter(CreateRoomLevelInDbHelper levelHelper, IfcSyncManager<IExternalRoom, Room> syncManager, IAttributeConfiguration attributeConfiguration,
            IDbItemPersister<Room> roomPersister, DbItemBuilder<Room> roomBuilder, bool disableEditRoomNames)
        {
            this.levelHelper = levelHelper;
            this.syncManager = syncManager;
            this.attributeConfiguration = attributeConfiguration;
            this.roomPersister = roomPersister;
            this.roomBuilder = roomBuilder;
            this.disableEditRoomNames = disableEditRoomNames;
        }

        public Action<int, int> OnNextStep { get; set; }

        public Func<bool> Continue { get; set; }

        public int ImportedRoomsCount { get; private set; }

        public int ImportedLevelsCount { get; private set; }

        public bool ImportRooms(IEnumerable<ImportedRoomLevelViewModel> levels, out string message)
        {
            var levelList = levels.ToList();
            int total = levelList.Sum(l => l.Rooms.Count);
            int step = 0;
            syncManager.SetConfiguration(attributeConfiguration);
            foreach (var level in levelList)
            {
                if (Continue != null && !Continue())
                {
                    message = "Import cancelled.";
                    return false;
                }
                var dbLevel = levelHelper.CreateLevel(level.Name);
                if (dbLevel == null)
                {
                    message = $"Level '{level.Name}' could not be saved.";
                    return false;
                }
                ImportedLevelsCount++;
                foreach (var space in level.Rooms)
                {
                    if (Continue != null && !Continue())
                    {
                        message = "Import cancelled.";
                        return false;
                    }
                    OnNextStep?.Invoke(++step, total);
                    // With room names locked to the name catalogue the model's name is not taken.
                    var room = new Room { LevelId = dbLevel.Id, ProjectId = dbLevel.ProjectId, RoomFunctionNumber = space.Number, Name = disableEditRoomNames ? null : space.Name };
                    if (!roomPersister.Save(room))
                    {
                        message = $"Room '{space.Number}' could not be saved.";
                        return false;
                    }
                    // Re-read with the configured attributes so the sync writes onto the stored room.
                    var stored = roomBuilder.GetItem(room.Id, attributeConfiguration.AllGaltenixDbAttributes.OfType<DbAttributeDefinition>().ToList()) ?? room;
                    syncManager.SyncItemData(stored, space, shouldUpdateGaltenixItem: true, updateExternalItem: false);
                    ImportedRoomsCount++;
                }
            }
            message = null;
            return true;
        }
    }
}
