using System.Collections.Generic;
using Infrastructure;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;

namespace Desktop.Ifc.Dialogs
{
    /// <summary>
    /// Options for synchronizing Rooms with Ifc.
    /// </summary>
    public class SynchronizeRoomWithIfcOptions
    {
        /// <summary>
        /// Whether to include the rooms currently selected in the active Rooms module.
        /// </summary>
        public bool ShowSelectedRooms { get; set; }

        /// <summary>
        /// Ids of the rooms currently selected in the active Rooms module.
        /// </summary>
        public List<int> SelectedRoomsIds { get; set; }

        /// <summary>
        /// Whether to include the rooms in the room level currently selected in the active Rooms module.
        /// </summary>
        public bool ShowSelectedRoomLevel { get; set; }

        /// <summary>
        /// Id of the room level currently selected in the active Rooms module.
        /// </summary>
        public int RoomLevelId { get; set; }

        /// <summary>
        /// Database attributes to read and write while syncing; this type holds no default, so it
        /// may be null until set.
        /// </summary>
        public ReadOnlyList<DbAttributeDefinition> AttributesToSync { get; set; }

        /// <summary>
        /// Name of the configuration to use when synchronizing rooms.
        /// </summary>
        public string ConfigName { get; set; }
    }
}
