namespace Desktop.Rooms.Dialogs
{
    /// <summary>Asks where a room level is copied or moved to.</summary>
    public interface ICopyOrMoveRoomLevelDialogService
    {
        /// <returns>The chosen target, a room level or a project (its root); null when cancelled.</returns>
        object ShowCopyOrMoveRoomLevelDialog();
    }
}
