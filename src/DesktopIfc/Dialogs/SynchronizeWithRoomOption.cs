/*
 * Room scope choices for IFC room synchronization: all rooms, the selected room level, or the
 * selected rooms. Each choice is wrapped in an option object whose ToString returns its localized
 * label. An unknown value or a null lookup yields an empty string.
 */
namespace Desktop.Ifc.Dialogs
{
    /// <summary>
    /// Whether to synchronize all rooms, the selected rooms or the selected level in the Rooms module.
    /// </summary>
    public enum SynchronizeWithRoomType
    {
        All,
        RoomLevel,
        Selected
    }

    public class SynchronizeWithRoomOption
    {
        public SynchronizeWithRoomOption(SynchronizeWithRoomType syncType)
        {
            SyncType = syncType;
        }

        public SynchronizeWithRoomType SyncType { get; set; }

        public override string ToString()
        {
            // The fallback to an empty string covers a language lookup that returns null, so a
            // bound list never shows null.
            return GetSyncTypeName() ?? "";
        }

        private string GetSyncTypeName() =>
            SyncType switch
            {
                SynchronizeWithRoomType.All => Languages.Language.GetLang("LANG_ALL_ROOMS"),
                SynchronizeWithRoomType.RoomLevel => Languages.Language.GetLang("LANG_ONLY_SELECTED_ROOM_LEVEL"),
                SynchronizeWithRoomType.Selected => Languages.Language.GetLang("LANG_ONLY_SELECTED_ROOMS"),
                _ => string.Empty
            };
    }
}
