/*
 * Backs the properties panel for one room selected in the diagram or tree. It exposes the room's
 * name and description, read-only flags taken from the main view model, and a list of the
 * requirements that link this room to other rooms or levels. When the selection changes,
 * OnCurrentObjectChanging moves the room subscription and rebuilds the requirement list, and
 * OnCurrentObjectChanged then re-announces every room-dependent property. Edits to the name and
 * description are checked against the project's room preferences, with a prompt to add unknown
 * values. The requirement context menu is rebuilt on each read, and its commands act on the
 * selected list item.
 */
using Frontend.Controls.WPF.ContextMenu;
using Frontend.Infrastructure.Commands;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Graph.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    internal class RoomPropertiesViewModel : PropertiesViewModel
    {
        /// <summary>
        /// Full requirement set given by the caller; only the reference is kept, and
        /// LoadRequirementListItems filters it again on every rebuild.
        /// </summary>
        private IEnumerable<Requirement> _requirements;

        /// <summary>
        /// Main diagram view model; it supplies the live read-only flag and every requirement add,
        /// remove and existence check used below.
        /// </summary>
        private MainViewModel _diagramVM;

        /// <summary>
        /// Room of the selected RoomItemViewModel or RoomNode, or null when nothing is selected;
        /// the RoomName and RoomDescription getters assume it is set.
        /// </summary>
        private Room _currentRoom;

        private bool _lockProgrammedSqm;

        //Requirements Liste
        private RequirementListItemViewModel _selectedRequirementListItem;
        
        // Requirement RCM  Commands
        private DelegateCommand _addRequirementToDiagramCommand;
        private DelegateCommand _removeRequirementFromDatabaseCommand;
        private DelegateCommand _removeRequirementFromDiagramCommand;

        // Requirement EventHandlers
        private PropertyChangedEventHandler RequirementsCollectionChangedEventHandler;

        // Room EventHandler
        private PropertyChangedEventHandler RoomChangedEventHandler;

        /// <summary>
        /// The base receives vm.IsReadOnly as it is at construction, and the context menu checks
        /// that inherited flag, while the Is...Editable and Is...ReadOnly properties below read
        /// _diagramVM.IsReadOnly live on each access.
        /// </summary>
        public RoomPropertiesViewModel(Project p, IEnumerable<Requirement> requirements, MainViewModel vm) : base(p, vm.IsReadOnly)
        {
            // Init
            _requirements = requirements;
            _diagramVM = vm;
            // EventsHandlers
            RequirementsCollectionChangedEventHandler = HandleRequirementsChanged;
            RoomChangedEventHandler = HandleRoomChanged;
            // Commands
            _addRequirementToDiagramCommand = new DelegateCommand(AddRequirementToDiagram);
            _removeRequirementFromDatabaseCommand = new DelegateCommand(RemoveRequirementFromDatabase);
            _removeRequirementFromDiagramCommand = new DelegateCommand(RemoveRequirementFromDiagram);
            // Listenitems
            RequirementListItems = new ObservableCollection<RequirementListItemViewModel>();
        }

        #region RoomProperties
        public Room CurrentRoom
        {
            get { return _currentRoom; }
        }

        public bool IsRoomDescriptionsEditable
        {
            // This is read on each access, but bindings only see a change when
            // OnCurrentObjectChanged re-notifies these four flags.
            get { return _diagramVM.IsReadOnly ? false : true; }
        }

        public bool IsRoomDescriptionsReadOnly
        {
            get { return _diagramVM.IsReadOnly; }
        }

        public bool IsRoomNamesEditable
        {
            get { return _diagramVM.IsReadOnly ? false : true; }
        }

        public bool IsRoomNamesReadOnly
        {
            get { return _diagramVM.IsReadOnly; }
        }

        /// <summary>
        /// This property determines whether the Sqm of a room can be edited in diagram or not.
        /// By activating this property, if the SQMPROGRAMMED of chosen room isn't "0", you should be able to 
        /// edit the in graph displayed SQM.
        /// If the chosen room has "0" as SQMPROGRAMMED, then lock will have no effect.
        /// This property has no undo/redo support. If you performed changes in database editor that should be applied
        /// by diagram, use "Refresh" button.
        /// </summary>
        public bool LockProgrammedSqm
        {
            get { return _lockProgrammedSqm; }
            set
            {
                // There is no equality check, so a notification is raised even when the same value
                // is assigned again.
                _lockProgrammedSqm = value;
                Notify("LockProgrammedSqm");
            }
        }

        public ObservableCollection<string> RoomDescriptions
        {
            get
            {
                // With no room selected this is null; otherwise it is the suggestion list for the
                // room's current name, so it depends on the name and is re-notified whenever the
                // name changes.
                if (_currentRoom == null)
                    return null;

                return _project.RoomPreferencesManager.GetRoomDescriptions(_currentRoom.Name);
            }
        }

        public ObservableCollection<string> RoomNames
        {
            get
            {
                return _project.RoomPreferencesManager.RoomNamesCollection;
            }
        }

        public string RoomDescription
        {
            get
            {
                return _currentRoom.Description;
            }
            set
            {
                // An equal value returns before any prompt or notification.
                if (_currentRoom.Description == value)
                {
                    return;
                }

                ObservableCollection<string> areaTypeDescriptions = RoomDescriptions;

                if (areaTypeDescriptions != null && areaTypeDescriptions.Contains(value))      // No messages should appear on loading diagrams with rooms containing 
                {                                                                              // a description not contained in preferences.
                    _currentRoom.Description = value;
                }
                else
                {
                    // For an unknown description, Yes stores it on the room and adds it to the
                    // preferences under the room's current name, and No stores it on the room
                    // only. Cancel, which is also what closing the dialog returns for a
                    // YesNoCancel box, leaves the room untouched and raises no notification.
                    MessageBoxResult result = MessageBox.Show(
                        Language.GetLang("LANG_ADD_ROOMDESCRIPTION"),
                        Language.GetLang("LANG_ROOM_DESCRIPTION"),
                        MessageBoxButton.YesNoCancel);

                    if (result == MessageBoxResult.Yes)
                    {
                        _currentRoom.Description = value;
                        _project.RoomPreferencesManager.AddRoomDescription(_currentRoom.Name, _currentRoom.Description);
                    }
                    else if (result == MessageBoxResult.No)
                    {
                        _currentRoom.Description = value;
                    }
                    else if (result == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // Re-notifying RoomDescriptions lets the suggestion list show a description that a
                // Yes answer has just added.
                Notify("RoomDescription");
                Notify<ObservableCollection<string>>(() => RoomDescriptions);
            }
        }

        public string RoomName
        {
            get
            {
                return _currentRoom.Name;
            }
            set
            {
                if (_currentRoom.Name == value)
                {
                    return;
                }
                // A known name is applied without a prompt. An unknown name needs a Yes, which
                // also adds it to the shared name list; after a No the room keeps its old name.
                if (RoomNames.Contains(value))
                {
                    _currentRoom.Name = value;
                }
                else if (MessageBox.Show(
                    Language.GetLang("LANG_ADD_ROOMNAME"),
                    Language.GetLang("LANG_ROOMNAME"), 
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    _currentRoom.Name = value;
                    _project.RoomPreferencesManager.AddRoomName(_currentRoom.Name);
                }

                // These are raised even after a No, so the bound editor re-reads the getter and
                // shows the unchanged name again. RoomDescriptions is included because its list is
                // looked up by name.
                Notify("RoomName");
                Notify<ObservableCollection<string>>(() => RoomNames);
                Notify<ObservableCollection<string>>(() => RoomDescriptions);
            }
        }

        protected override void OnCurrentObjectChanged()
        {
            // Re-announces all room-dependent values, the four read-only flags and both
            // requirement collections after a selection switch. RequirementListItems needs this
            // because LoadRequirementListItems replaces the collection instance without raising a
            // notification.
            Notify<Room>(() => CurrentRoom);
            Notify<string>(() => RoomName);
            Notify<ObservableCollection<string>>(() => RoomNames);
            Notify<string>(() => RoomDescription);
            Notify<ObservableCollection<string>>(() => RoomDescriptions);

            // restrain property changes
            Notify<bool>(() => IsRoomNamesEditable);
            Notify<bool>(() => IsRoomNamesReadOnly);
            Notify<bool>(() => IsRoomDescriptionsEditable);
            Notify<bool>(() => IsRoomDescriptionsReadOnly);

            Notify<ObservableCollection<RequirementListItemViewModel>>(() => RequirementListItems);
            Notify<ObservableCollection<ContextMenuItemViewModel>>(() => RequirementContextMenuItems);
        }

        protected override void OnCurrentObjectChanging(object oldObject, object newObject)
        {
            base.OnCurrentObjectChanging(oldObject, newObject);

            // The handler is removed from the old room first, so a room that is no longer shown
            // stops calling into this view model.
            if (oldObject != null)
            {
                if (oldObject is RoomItemViewModel)
                {
                    ((RoomItemViewModel)oldObject).Room.PropertyChanged -= RoomChangedEventHandler;
                }
                else if (oldObject is RoomNode)
                {
                    ((RoomNode)oldObject).Room.PropertyChanged -= RoomChangedEventHandler;
                }
            }

            if (newObject != null)
            {
                // Only RoomItemViewModel and RoomNode are handled, and both through their Room.
                // Any other non-null type leaves _currentRoom and the requirement list as they
                // were.
                if (newObject is RoomItemViewModel)
                {
                    _currentObject = newObject;

                    _currentRoom = ((RoomItemViewModel)_currentObject).Room;
                    _currentRoom.PropertyChanged += RoomChangedEventHandler;

                    LoadRequirementListItems();
                }
                else if (newObject is RoomNode)
                {
                    _currentObject = newObject;

                    _currentRoom = ((RoomNode)_currentObject).Room;
                    _currentRoom.PropertyChanged += RoomChangedEventHandler;

                    LoadRequirementListItems();
                }
            }
            else
            {
                // Clearing the selection gives an empty list rather than null, so bindings to the
                // list still have a collection.
                _currentObject = null;
                _currentRoom = null;
                RequirementListItems = new ObservableCollection<RequirementListItemViewModel>();
            }
        }
        
        private void HandleRoomChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region RoomRequirements
        /// <summary>
        /// The "ContextMenuCollection" for requirement listitems.
        /// Should be notified manually (e.g. Notify<ObservableCollection<ContextMenuItemViewModel>>(() => RequirementContextMenuItems);)
        /// when conditions change.
        /// </summary>
        public ObservableCollection<ContextMenuItemViewModel> RequirementContextMenuItems
        {
            get
            {
                // The result is null rather than an empty collection: read-only mode, or no
                // selected requirement, gives no menu at all.
                if (IsReadOnly)
                {
                    return null;
                }

                if (SelectedRequirementListItem == null)
                {
                    return null;
                }

                // A fresh collection is built on each read from the diagram's state at that
                // moment, so each command handler below re-notifies this property after it changes
                // the diagram.
                ObservableCollection<ContextMenuItemViewModel> menuItems = new ObservableCollection<ContextMenuItemViewModel>();

                if (_diagramVM.CanCreateRequirementInDiagram(SelectedRequirementListItem.Requirement))
                {
                    ContextMenuItemViewModel menuItem = new ContextMenuItemViewModel
                        (Language.GetLang("LANG_ADD_TO_DIAGRAM"),
                        _addRequirementToDiagramCommand);
                    menuItems.Add(menuItem);
                }

                if (_diagramVM.RequirementExistsInDiagram(SelectedRequirementListItem.Requirement))
                {
                    ContextMenuItemViewModel menuItem = new ContextMenuItemViewModel
                        (Language.GetLang("LANG_REMOVE_FROM_DIAGRAM"),
                        _removeRequirementFromDiagramCommand);
                    menuItems.Add(menuItem);
                }

                {
                    // The delete entry is offered for every selected requirement, whatever the two
                    // diagram checks above return.
                    ContextMenuItemViewModel menuItem = new ContextMenuItemViewModel
                        (Language.GetLang("LANG_DELETE"),
                        _removeRequirementFromDatabaseCommand);
                    menuItems.Add(menuItem);
                }



                return menuItems;
            }
        }
        
        public ObservableCollection<RequirementListItemViewModel> RequirementListItems { get; private set; }

        public RequirementListItemViewModel SelectedRequirementListItem
        {
            get
            {
                return _selectedRequirementListItem;
            }
            set
            {
                _selectedRequirementListItem = value;
                Notify<ObservableCollection<ContextMenuItemViewModel>>(() => RequirementContextMenuItems);
            }
        }

        private void AddRequirementToDiagram(object param)
        {
            // Acts on whichever list item is selected when the command runs. The menu is
            // re-notified because the diagram checks may now give a different answer.
            _diagramVM.AddRequirementToDiagram(SelectedRequirementListItem.Requirement);
            Notify<ObservableCollection<ContextMenuItemViewModel>>(() => RequirementContextMenuItems);
        }

        /// <summary>
        /// Refreshes both collections for bindings without rebuilding the list from _requirements.
        /// </summary>
        private void HandleRequirementsChanged(object sender, PropertyChangedEventArgs e)
        {
            Notify<ObservableCollection<RequirementListItemViewModel>>(
                () => RequirementListItems);

            Notify<ObservableCollection<ContextMenuItemViewModel>>(
                () => RequirementContextMenuItems);

        }

        private void LoadRequirementListItems()
        {
            RequirementListItems = new ObservableCollection<RequirementListItemViewModel>();
            // ToList takes the matches before any item is added. Only requirements not marked
            // deleted with this room at either end qualify, and each item is paired with the far
            // end, preferring the level over the room. Example: a requirement from A to B with no
            // levels pairs with B when viewed from A and with A when viewed from B, or with
            // FromLevel if that is set. A requirement with this room at both ends takes the
            // FromRoom branch.
            foreach (Requirement requirement in _requirements.Where(r => (r.IsDeleted == false)
                && ((r.FromRoom == _currentRoom) || (r.ToRoom == _currentRoom))).ToList())
            {
                if (requirement.FromRoom == _currentRoom)
                {
                    if (requirement.ToLevel != null)
                    {
                        RequirementListItems.Add(new RequirementListItemViewModel(requirement, requirement.ToLevel));
                    }
                    else
                    {
                        RequirementListItems.Add(new RequirementListItemViewModel(requirement, requirement.ToRoom));
                    }
                }
                else
                {
                    if (requirement.FromLevel != null)
                    {
                        RequirementListItems.Add(new RequirementListItemViewModel(requirement, requirement.FromLevel));
                    }
                    else
                    {
                        RequirementListItems.Add(new RequirementListItemViewModel(requirement, requirement.FromRoom));
                    }
                }
            }

            SortRequirementListItems();
        }

        private void RemoveRequirementFromDatabase(object param)
        {
            // RemoveRequirementLink changes the data the list is built from, so the list is
            // rebuilt and both collections are re-notified.
            _diagramVM.RemoveRequirementLink(SelectedRequirementListItem.Requirement);
            LoadRequirementListItems();
            Notify<ObservableCollection<RequirementListItemViewModel>>(
                () => RequirementListItems);

            Notify<ObservableCollection<ContextMenuItemViewModel>>(
                () => RequirementContextMenuItems);
        }

        private void RemoveRequirementFromDiagram(object param)
        {
            // Only the diagram changes here and the list still holds the requirement, so only the
            // menu needs refreshing.
            _diagramVM.RemoveRequirementFromDiagram(SelectedRequirementListItem.Requirement);
            Notify<ObservableCollection<ContextMenuItemViewModel>>(() => RequirementContextMenuItems);
        }

        private void SortRequirementListItems()
        {
            // GetDefaultView returns the view WPF keeps for this collection instance, which is a
            // ListCollectionView because ObservableCollection is an IList. Each rebuild creates a
            // new collection, so the two sort descriptions go onto a new view each time and do not
            // pile up. Items sort by the far end's label, then by the requirement's long label.
            ListCollectionView requirementListItemsCollectionView =
                (ListCollectionView)CollectionViewSource.GetDefaultView(RequirementListItems);

            requirementListItemsCollectionView.SortDescriptions.Add(new SortDescription("OtherMemberLabel", ListSortDirection.Ascending));
            requirementListItemsCollectionView.SortDescriptions.Add(new SortDescription("Requirement.LongLabel", ListSortDirection.Ascending));
        }
        #endregion

    }
}
