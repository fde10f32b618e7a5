namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// A room dialog tab showing one equipment list; a room can have several, so a request picks
    /// it by the list's id.
    /// </summary>
    public interface IEquipmentListTab
    {
        int EquipmentListId { get; }
    }
}
