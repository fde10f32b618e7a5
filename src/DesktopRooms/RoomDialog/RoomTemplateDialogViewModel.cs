using Domain;
using Languages;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>The room dialog of a room template (standard room).</summary>
    public class RoomTemplateDialogViewModel : AbstractRoomDialogViewModel<RoomTemplate>
    {
        public RoomTemplateDialogViewModel() : base(Language.GetLang("LANG_STANDARD_ROOM"))
        {
        }
    }
}
