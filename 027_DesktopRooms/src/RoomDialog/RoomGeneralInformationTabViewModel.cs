using Desktop.Common.Events;
using Domain;
using Frontend.WPF.ViewModels;
using Languages;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>The room dialog's general information tab: the room's number, name and description.</summary>
    public class RoomGeneralInformationTabViewModel : ViewModel, ITabsViewModel
    {
        private AbstractRoom room;

        public RoomDialogTabType TabType => RoomDialogTabType.GeneralInformation;

        public string Header => Language.GetLang("LANG_GENERAL_INFORMATION");

        public AbstractRoom Room
        {
            get => room;
            set
            {
                SetProperty(ref room, value);
                Notify(nameof(Number));
                Notify(nameof(Name));
                Notify(nameof(Description));
            }
        }

        public string Number => room?.RoomFunctionNumber;

        public string Name => room?.Name;

        public string Description => room?.Description;
    }
}
