using System.Collections.Generic;
using System.Windows.Input;
using Desktop.Common.DynGui;
using Desktop.Common.Events;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModels;
using Languages;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// The room dialog's general information tab: the room's number, name and description, and its
    /// data-sheet fields, which the tab's DynGuiControl loads by the room's id through the data-sheet
    /// field data manager.
    /// </summary>
    public class RoomGeneralInformationTabViewModel : ViewModel, ITabsViewModel
    {
        private readonly IFieldDataManager dataSheetManager;
        private AbstractRoom room;

        public RoomGeneralInformationTabViewModel(WindowCache dataSheet, IFieldDataManager dataSheetManager)
        {
            WindowCache = dataSheet ?? WindowCache.Empty;
            this.dataSheetManager = dataSheetManager;
            SaveCommand = new DelegateCommand(() => FieldDataBinder?.Save());
        }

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
                Notify(nameof(FieldDataManagers));
                Notify(nameof(VOItems));
            }
        }

        public string Number => room?.RoomFunctionNumber;

        public string Name => room?.Name;

        public string Description => room?.Description;

        /// <summary>The data-sheet form (the rfp_* definition).</summary>
        public WindowCache WindowCache { get; }

        public IList<IFieldDataManager> FieldDataManagers =>
            dataSheetManager == null ? new List<IFieldDataManager>() : new List<IFieldDataManager> { dataSheetManager };

        /// <summary>The shown room's id, which the control loads into the data-sheet manager; empty without a room or manager.</summary>
        public IList<int> VOItems => room == null || dataSheetManager == null ? new List<int>() : new List<int> { room.Id };

        /// <summary>Set by the DynGuiControl when it binds the values to the drawn fields.</summary>
        public FieldDataBinder FieldDataBinder { get; set; }

        /// <summary>Writes the data-sheet fields into the manager and saves them.</summary>
        public ICommand SaveCommand { get; }
    }
}
