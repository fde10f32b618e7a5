using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModels;

namespace Desktop.Rooms.RoomDialog
{
    /// <summary>
    /// The room dialog of a room or a room template: its tabs, the room they show, and the next and
    /// previous buttons over the rooms the dialog was opened with. It works in the selection scope
    /// of the dialog it is created in (<see cref="DialogStatus"/>).
    /// </summary>
    public abstract class AbstractRoomDialogViewModel<TRoom> : ViewModel where TRoom : AbstractRoom, new()
    {
        private readonly Mediator scope;
        private readonly RoomGeneralInformationTabViewModel generalInformation;
        private List<TRoom> availableRooms = new List<TRoom>();
        private TRoom room;
        private ITabsViewModel selectedTab;

        protected AbstractRoomDialogViewModel(string title) : this(title, null, null)
        {
        }

        /// <param name="dataSheet">The data-sheet form shown on the general information tab, or null.</param>
        /// <param name="dataSheetManager">The room's data-sheet field data manager, or null for none.</param>
        protected AbstractRoomDialogViewModel(string title, WindowCache dataSheet, IFieldDataManager dataSheetManager)
        {
            Title = title;
            generalInformation = new RoomGeneralInformationTabViewModel(dataSheet, dataSheetManager);
            scope = DialogStatus.GetDialogMediator() ?? new Mediator(typeof(TRoom).Name + "Dialog");
            Tabs = new ObservableCollection<ITabsViewModel> { generalInformation };
            GoNextCommand = new DelegateCommand(() => Step(1), () => CanStep(1));
            GoPrevCommand = new DelegateCommand(() => Step(-1), () => CanStep(-1));
        }

        public string Title { get; }

        public ObservableCollection<ITabsViewModel> Tabs { get; }

        public ITabsViewModel SelectedTab
        {
            get => selectedTab;
            set => SetProperty(ref selectedTab, value);
        }

        public TRoom Room
        {
            get => room;
            private set => SetProperty(ref room, value);
        }

        public ICommand GoNextCommand { get; }

        public ICommand GoPrevCommand { get; }

        /// <summary>Shows the room in every tab and makes it the selection of the dialog's scope.</summary>
        public void Load(TRoom roomToShow)
        {
            Room = roomToShow;
            generalInformation.Room = roomToShow;
            OnRoomLoaded(roomToShow);
            scope.For<TRoom>().Selection.Set(roomToShow);
            RaiseCanExecuteChanged();
        }

        /// <summary>Selects the occurrences in the dialog's scope.</summary>
        public void LoadSelection(IList<Occurrence> occurrences)
        {
            scope.For<Occurrence>().Selection.Set(occurrences);
        }

        /// <summary>Lets the next and previous buttons step through the rooms.</summary>
        public void EnableNextPrevNavigation(List<TRoom> rooms)
        {
            availableRooms = rooms;
            RaiseCanExecuteChanged();
        }

        /// <summary>Drops the room and the rooms to step through once the dialog is closed.</summary>
        public void Unload()
        {
            availableRooms = new List<TRoom>();
            Room = null;
            generalInformation.Room = null;
            OnRoomLoaded(null);
        }

        /// <summary>Shows the room (null: none) in the tabs a derived dialog adds.</summary>
        protected virtual void OnRoomLoaded(TRoom roomToShow)
        {
        }

        private int IndexOfShownRoom() => room == null ? -1 : availableRooms.FindIndex(r => r.Id == room.Id);

        private bool CanStep(int by)
        {
            var shown = IndexOfShownRoom();
            return shown >= 0 && shown + by >= 0 && shown + by < availableRooms.Count;
        }

        private void Step(int by)
        {
            if (CanStep(by))
            {
                Load(availableRooms[IndexOfShownRoom() + by]);
            }
        }

        private void RaiseCanExecuteChanged()
        {
            foreach (var command in new[] { GoNextCommand, GoPrevCommand }.OfType<ICanRaiseCanExecuteChanged>())
            {
                command.RaiseCanExecuteChanged();
            }
        }
    }
}
