using Domain;
using Languages;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>The room dialog of a room.</summary>
    public class RoomDialogViewModel : AbstractRoomDialogViewModel<Room>
    {
        public RoomDialogViewModel() : base(Language.GetLang("LANG_ROOM"))
        {
        }
    }
}
