using Desktop.Common.Events;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>A tab of the room dialog; a request names the tab to open on by its type.</summary>
    public interface ITabsViewModel
    {
        RoomDialogTabType TabType { get; }

        string Header { get; }
    }
}
