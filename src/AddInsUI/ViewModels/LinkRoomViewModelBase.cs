/*
 * Serves as the abstract base view model for a window that links a model element to a room, room
 * template or room level stored in a database. The constructor loads the project's room levels
 * into a tree, restores the search text, search attribute, last level and update flag from the
 * registry, and sets the default list columns. The selected tab decides which attribute
 * configuration applies and which "new" action runs, while subclasses supply linking, unlinking
 * and the tab refreshes. RefreshDbItemList queries rooms by search text, level or project and an
 * optional model filter, then hides rooms whose key is already in PlacedModelRooms. The New
 * methods save a fresh record, make it the selected item and call LinkRoom(true), and
 * HandleWindowClosing writes the window state back to the registry.
 */
namespace AddIns.UI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;

    using Domain;
    using Domain.Services.Rooms;

    using Frontend.Controls.WPF;
    using Frontend.Controls.WPF.GridListView.Builders;
    using Frontend.Controls.WPF.TreeView;
    using Frontend.Infrastructure;
    using Frontend.Infrastructure.Commands;
    using Frontend.Infrastructure.DI;
    using Frontend.Infrastructure.Registry;
    using Frontend.Integration;
    using Frontend.WPF;
    using Frontend.WPF.Dialogs;
    using Frontend.WPF.Services;
    using Frontend.WPF.ViewModel;

    using Infrastructure.Data;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;
    using Infrastructure.ORM.Persistence;
    using Infrastructure.ORM.Property.Mapper;

    using Integration.Concepts;

    using Languages;
    using Attribute = Infrastructure.ORM.Attribute;

    using static System.String;
    using static System.StringComparison;

    using Services = Domain.Services;

    public abstract class LinkRoomViewModelBase : Common.LinkViewModelBase
    {
        /// <summary>
        /// Kind of model object being linked; Area switches the window into area link mode, which
        /// skips room queries and disables the template tab by default.
        /// </summary>
        public enum SelectedObjectTypes
        {
            None,
            Room,
            Space,
            Area
        }

        /// <summary>
        /// Dialog model for entering a new room level; OKCommand is enabled only while both Name
        /// and Number are non-empty, and executing it sets OK and closes the dialog.
        /// </summary>
        public class RoomLevelVM : ViewModelBase
        {
            private string name;
            private string number;

            public RoomLevelVM()
            {
                OKCommand = new DelegateCommand(
                    a =>
                    {
                        OK = true;
                        Close();
                    },
                    o => !IsNullOrEmpty(Name) && !IsNullOrEmpty(Number));
            }

            public string Name
            {
                get => name;
                set
                {
                    name = value;
                    // Re-evaluating the command on every change keeps the OK button in step with
                    // what the user types.
                    OKCommand.RaiseCanExecuteChanged();
                }
            }

            public string Number
            {
                get => number;
                set
                {
                    number = value;
                    OKCommand.RaiseCanExecuteChanged();
                }
            }

            /// <summary>
            /// Stays false when the dialog is closed by any path other than OKCommand, which
            /// NewRoomLevel reads as a cancel.
            /// </summary>
            public bool OK { get; set; }

            public DelegateCommand OKCommand { get; set; }
        }

        /// <summary>
        /// Holds an optional extra database filter taken from the model, plus the text and
        /// visibility the view uses to show it.
        /// </summary>
        public class ModelFilterInfo : ViewModelBase
        {
            private DbFilter modelFilter;
            private Visibility extraFilterVisibility = Visibility.Collapsed;
            private string extraFilterText = string.Empty;

            public Attribute.DbAttributeDefinition DbAttributeDefinition { get; set; }

            public DbFilter ModelFilter
            {
                get => modelFilter;
                set
                {
                    modelFilter = value;

                    Notify(() => ModelFilter);
                }
            }

            public Visibility ExtraFilterVisibility
            {
                get => extraFilterVisibility;
                set
                {
                    extraFilterVisibility = value;

                    Notify(() => ExtraFilterVisibility);
                }
            }

            public string ExtraFilterText
            {
                get => extraFilterText;
                set
                {
                    extraFilterText = value;

                    Notify(() => ExtraFilterText);
                }
            }

            /// <summary>
            /// True whenever a filter object is present, whatever the text or visibility.
            /// </summary>
            public bool IsSet => ModelFilter != null;

            /// <summary>
            /// Resets all three parts together; the text becomes null, not the empty string it
            /// starts as.
            /// </summary>
            public void RemoveFilter()
            {
                ModelFilter = null;
                ExtraFilterText = null;
                ExtraFilterVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Keys of rooms already placed in the model; RefreshDbItemList compares them with the
        /// string form of each room's key attribute, and a null or empty set hides nothing.
        /// </summary>
        protected HashSet<string> PlacedModelRooms { get; set; }

        #region protected virtual fields
        /// <summary>
        /// Shared backing item behind SelectedDbItem and SelectedTemplate; NewRoomLevel also stores
        /// a RoomLevel here, and SelectRoomCanExecute only tests it for null.
        /// </summary>
        protected DbParametricItem SelectedGaltenixItem { get; set; }

        /// <summary>
        /// Each configuration must be non-null and valid before its tab can query or create
        /// records; a null one counts as invalid.
        /// </summary>
        protected IAttributeConfigurationExtended StandardroomAttributeConfiguration { get; set; }
        protected IAttributeConfigurationExtended RoomLevelAttributeConfiguration { get; set; }
        protected IAttributeConfigurationExtended RoomAttributeConfiguration { get; set; }

        /// <summary>
        /// Used as the default name in the new level dialog and as the fallback name for a new room
        /// or template.
        /// </summary>
        protected string CurrentModelElementName { get; set; }
        #endregion protected virtual fields

        #region protected properties
        protected IColumnBuilder<RoomTemplate> RoomTemplateColumnBuilder { get; private set; }
        #endregion protected properties

        #region private readonly fields
        private readonly ISqlExecuter sqlExecuter;
        private readonly IDbItemPersisterFactory dbItemPersisterFactory;

        private readonly IColumnBuilder<Room> roomColumnBuilder;
        #endregion private readonly fields

        #region private fields
        private SelectedObjectTypes selectedObjectType;

        /// <summary>
        /// Tab indices compared against SelectedTab and selectedPage; any other index falls to the
        /// room configuration in SelectedAttributeConfiguration and does nothing in NewItem.
        /// </summary>
        protected const int RoomTab = 0;
        protected const int TemplatesTab = 1;
        protected const int LevelsTab = 2;

        private int selectedPage;
        #endregion private fields

        /// <summary>
        /// Wires commands, builds the level tree and restores saved window state; SelectedLevel is
        /// assigned before the column managers are created.
        /// </summary>
        protected LinkRoomViewModelBase(
            ISqlExecuter sqlExecuter,
            IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapper<Room> roomPropertyMapper,
            IDbItemPersisterFactory dbItemPersisterFactory,
            IProject project,
            IUserPermission user)
        {
            Project = project;
            this.sqlExecuter = sqlExecuter;
            this.dbItemPersisterFactory = dbItemPersisterFactory;

            roomColumnBuilder = columnBuilderFactory.Create<Room>();
            RoomTemplateColumnBuilder = columnBuilderFactory.Create<RoomTemplate>();

            selectedObjectType = SelectedObjectTypes.None;

            DbItemsFilter = Registry.ReadString(Registry.Key.GaltenixRoomFilter);
            // If the stored field id matches no searchable attribute, FirstOrDefault leaves the
            // selection null.
            SearchableAttributes = GetRoomFilterTextAttributes.BuildSearchableAttributes(roomPropertyMapper).ToList();
            SelectedDbItemsFilterAttribute = SearchableAttributes.FirstOrDefault(
                filter => filter.StringId == Registry.ReadString(Registry.Key.GaltenixRoomFilterField));

            Notify(() => SelectedDbItemsFilterAttribute);
            Notify(() => SearchableAttributes);

            // The link button always passes false; only the New methods call LinkRoom(true) after
            // creating a record.
            LinkCommand = new DelegateCommand(o => LinkRoom(false), SelectRoomCanExecute);
            UnlinkCommand = new DelegateCommand(UnlinkRoom, UnlinkRoomCanExecute);
            RefreshDbItemsCommand = new DelegateCommand(RefreshRoomSearch);
            ViewModelCloseCommand = new DelegateCommand(o => Close());
            WindowCloseCommand = new DelegateCommand(HandleWindowClosing);

            BuildDbItemsOnSelectedLevelCommand = new DelegateCommand(o => RefreshDbItemList());
            ReBuildTemplatesCommand = new DelegateCommand(o => RefreshTemplateList());
            NewCommand = new DelegateCommand(o => NewItem(), NewCommandCanExecute);

            // Only READ_WRITE grants write access; every other level also forces
            // UpdateGaltenixData to false, whatever the registry holds.
            if (user.RoomRights == PermissionLevel.READ_WRITE)
            {
                UserHasGaltenixWriteAccess = true;
                UpdateGaltenixData = Registry.ReadBoolean(Registry.Key.UpdateRoomWhenLink);
            }
            else
            {
                UserHasGaltenixWriteAccess = false;
                UpdateGaltenixData = false;
            }

            // Loads every RoomLevel of the current project in one query; the tree below is built
            // from this flat list.
            var levels = Services.DbItemBuilderFactory.CreateLegacy(() => this.sqlExecuter, () => Project, DbItemMapperFactory.Instance)
                .Get<RoomLevel>().Filter(f => f.Where(x => x.ProjectId).IsEqualTo(Project.Id)).Get();

            var levelVms = new Dictionary<int, RoomLevelViewModel>();

            // Dictionary.Add throws if two levels share an Id, so ids are expected to be unique.
            levels.ForEach(l => levelVms.Add(l.Id, new RoomLevelViewModel(l)));

            // A level is attached to its parent only when the parent is in the same project list;
            // a level with no ParentId, or with an unknown one, gets no AddChild call here.
            foreach (var level in levels)
                if (level.ParentId.HasValue)
                    if (levelVms.ContainsKey(level.ParentId.Value))
                        levelVms[level.ParentId.Value].AddChild(levelVms[level.Id]);

            var topLevel = new ProjectLevelViewModel(Project)
            {
                IsExpanded = true
            };

            // Every level view model whose Parent is still null is hung directly under the
            // expanded project node.
            levelVms.Where(vm => vm.Value.Parent == null).ForEach(vm => topLevel.AddChild(vm.Value));

            Levels = new ObservableCollection<TreeViewItemViewModel> { topLevel };

            // The restored level must still exist: a stored id of 17 with level 17 loaded expands
            // and selects it, while 0 or a deleted id selects the project node instead.
            var lastLevelId = Registry.ReadInt(Registry.Key.GaltenixLinkRoomLastLevel);

            if (lastLevelId > 0 && levelVms.ContainsKey(lastLevelId))
            {
                levelVms[lastLevelId].IsExpanded = true; //display selected level

                SelectedLevel = levelVms[lastLevelId];
            }
            else
            {
                SelectedLevel = topLevel;
            }


            // Default columns with their widths; the strings passed to CreateColumnManager keep
            // the room and template layouts apart.
            roomColumnBuilder.SetDefaultColumn(x => x.RoomFunctionNumber, 80);
            roomColumnBuilder.SetDefaultColumn(x => x.FullName, 120);
            roomColumnBuilder.SetDefaultColumn(x => x.Description, 80);
            roomColumnBuilder.SetDefaultColumn(x => x.ProgramArea, 60);
            DbItemsListColumns = roomColumnBuilder.CreateColumnManager("LinkRoomWindow.Room");

            RoomTemplateColumnBuilder.SetDefaultColumn(x => x.RoomFunctionNumber, 80);
            RoomTemplateColumnBuilder.SetDefaultColumn(x => x.Name, 120);
            RoomTemplateColumnBuilder.SetDefaultColumn(x => x.Description, 80);
            RoomTemplateColumnBuilder.SetDefaultColumn(x => x.ProgramArea, 60);
            TemplateListColumns = RoomTemplateColumnBuilder.CreateColumnManager("LinkRoomWindow.RoomTemplate");
        }
        #region abstract methods
        public abstract Visibility TemplatesTabVisibility { get; }
        public abstract Visibility FunctionsTabVisibility { get; }

        protected abstract void LinkRoom(bool newGaltenixItem);

        protected abstract void UnlinkRoom(object o);

        protected abstract bool UnlinkRoomCanExecute(object obj);

        protected abstract void RefreshTemplateList();

        protected abstract void RefreshCurrentList();
        #endregion abstract methods

        #region Bindings 
        #region public readonly properties
        public IProject Project { get; }

        public sealed override List<IAttributeDescriptor> SearchableAttributes { get; }

        public override string AttributeConfigurationName => SelectedAttributeConfiguration?.Name ?? string.Empty;

        /// <summary>
        /// Tab 1 maps to the template configuration, tab 2 to the level configuration, and any
        /// other value, including 0, to the room configuration.
        /// </summary>
        public IAttributeConfigurationExtended SelectedAttributeConfiguration
        {
            get
            {
                if (SelectedTab == TemplatesTab)
                    return StandardroomAttributeConfiguration;

                return SelectedTab == LevelsTab ? RoomLevelAttributeConfiguration : RoomAttributeConfiguration;
            }
        }

        public IList<RoomTemplate> Templates { get; protected set; }
        #endregion public readonly properties
        #region public virtual properties
        public LinkRoomViewModelBase.SelectedObjectTypes SelectedObjectType
        {
            // The setter raises notifications for the two mode flags only, since they are derived
            // from this value.
            get => selectedObjectType;
            set
            {
                selectedObjectType = value;
                Notify(() => IsInAreaLinkMode);
                Notify(() => IsNotInAreaLinkMode);
            }
        }

        public override DbParametricItem SelectedDbItem
        {
            // SelectedDbItem and SelectedTemplate share one backing item. Each returns
            // null while the item is of the other type, including a RoomLevel set by NewRoomLevel.
            get => SelectedGaltenixItem as Room;
            set
            {
                SelectedGaltenixItem = value;

                Notify(() => SelectedDbItem);
                // The link command's state depends on the selection, so it is re-checked whenever
                // the selection changes.
                LinkCommand.RaiseCanExecuteChanged();
            }
        }

        public RoomTemplate SelectedTemplate
        {
            get => SelectedGaltenixItem as RoomTemplate;
            set
            {
                SelectedGaltenixItem = value;

                Notify(() => SelectedTemplate);
                LinkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// These two flags are exact opposites, both derived from selectedObjectType.
        /// </summary>
        public bool IsNotInAreaLinkMode => selectedObjectType != SelectedObjectTypes.Area;

        public bool IsInAreaLinkMode => selectedObjectType == SelectedObjectTypes.Area;

        public virtual bool IsRoomTemplatesTabEnabled => IsNotInAreaLinkMode;

        public DelegateCommand RemoveExtraFilter { get; protected set; }

        /// <summary>
        /// Setting the tab always refreshes the current list, even when the index is unchanged, and
        /// re-checks NewCommand because its rule depends on the page.
        /// </summary>
        public int SelectedTab
        {
            get { return selectedPage; }
            set
            {
                selectedPage = value;
                NewCommand.RaiseCanExecuteChanged();
                RefreshCurrentList();
            }
        }
        #endregion public virtual properties
        #region extra filter
        /// <summary>
        /// Collapsed whenever no model filter object is present.
        /// </summary>
        public Visibility ModelFilterVisibility => ModelFilter?.ExtraFilterVisibility ?? Visibility.Collapsed;

        public ModelFilterInfo ModelFilter { get; set; }
        #endregion extra filter

        public override bool IsWriteToGaltenixExpected => true;
        #endregion Bindings

        /// <summary>
        /// Shows an error and returns false when the configuration for the current tab is null or
        /// invalid; any unlisted tab index returns true without a check, and the templates tab uses
        /// its own message and title.
        /// </summary>
        protected bool CheckAndReportInvalidAttributeConfigurations()
        {
            if (SelectedTab == LevelsTab)
            {
                if (RoomLevelAttributeConfiguration?.IsValid != true)
                {
                    CommonDialogService.ShowMessageBox(
                        this, Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                        Language.GetLang("LANG_ERROR"),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }
            else if (SelectedTab == RoomTab)
            {
                if (RoomAttributeConfiguration?.IsValid != true)
                {
                    CommonDialogService.ShowMessageBox(
                        this, Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                        Language.GetLang("LANG_ERROR"),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }
            else if (SelectedTab == TemplatesTab)
            {
                if (StandardroomAttributeConfiguration?.IsValid != true)
                {
                    CommonDialogService.ShowMessageBox(
                                        this, Language.GetLang("LANG_INVALID_ROOM_TEMPLATE_CONFIGURATION_INSTRUCTION"),
                                        Language.GetLang("LANG_INVALID_ROOM_TEMPLATE_CONFIGURATION"),
                                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }
            return true;
        }

        #region Refresh / Search
        /// <summary>
        /// Builds a filter from the search text, the selected tree node and the model filter, loads
        /// matching rooms, hides rooms already placed, and selects the first result.
        /// </summary>
        protected override void RefreshDbItemList()
        {
            // With no room configuration, or in area mode, the current list is left untouched.
            if (RoomAttributeConfiguration == null || SelectedObjectType == SelectedObjectTypes.Area)
                return;

            // With an invalid configuration the list is emptied rather than left showing stale
            // rooms.
            if (RoomAttributeConfiguration?.IsValid != true)
            {
                if (DbItemsOnSelectedLevel != null)
                {
                    DbItemsOnSelectedLevel.Clear();
                    Notify(() => DbItemsOnSelectedLevel);
                }
                return;
            }

            DbFilter filter = null;

            var attribute = (DbAttributeDefinition)SelectedDbItemsFilterAttribute?.Attribute;

            if (attribute != null && !IsNullOrEmpty(DbItemsFilter))
            {
                string searchString;

                // A search with * uses it as the wildcard, so "A*1" becomes "A%1"; otherwise the
                // trimmed text is wrapped, so " Lab " becomes "%Lab%". Backslashes are doubled in
                // both cases because ILIKE treats them as escapes.
                if (DbItemsFilter.Contains("*"))
                    searchString = DbItemsFilter.Trim().Replace("*", "%").Replace("\\", "\\\\");
                else
                    searchString = "%" + DbItemsFilter.Trim().Replace("\\", "\\\\") + "%";

                filter = new DbFilter(new DbFilterAttribute(attribute, "ILIKE", searchString));
            }

            // At this point filter can still be null when there is no search text or attribute;
            // the level or project condition is added to whatever is there.
            if (SelectedLevel?.DataObject != null)
            {
                var levelId = ((RoomLevel)SelectedLevel.DataObject).Id;
                filter = DbFilter.And(filter, RoomFilters.FilterByLevel(levelId));
            }
            else if (SelectedLevel is ProjectLevelViewModel)
            {
                filter = DbFilter.And(filter, RoomFilters.FilterByProject(Project.Id));
            }
            else if (DbItemsFilter == null)
            {
                DbItemsOnSelectedLevel.Clear();
                Notify(() => DbItemsOnSelectedLevel);
                return;
            }

            // Loads only the attributes behind the visible columns, plus the key attribute, which
            // the placed-room check below needs; AddUnique prevents asking for it twice.
            var attributes = roomColumnBuilder.GetAttributesForColumnDefinitions(
                DbItemsListColumns.ColumnCollection).ToList();

            attributes.AddUnique(RoomAttributeConfiguration.GaltenixAttributeKeyDefinition);

            // The model filter is added whenever the info object exists, even if its inner filter
            // is null.
            if (ModelFilter != null)
                filter = DbFilter.And(filter, ModelFilter.ModelFilter);

            var builder = Services.DbItemBuilderFactory.CreateLegacy(() => sqlExecuter, () => Project, DbItemMapperFactory.Instance).Get<Room>();

            try
            {
                DbItemsOnSelectedLevel = builder.GetItems(attributes, filter).Cast<DbParametricItem>().ToList();
            }
            catch (TooManyJoinsException)
            {
                Container.Instance.Get<IMessageBoxService>().Warn(Language.GetLang("LANG_TOO_MANY_JOINS"),
                    Language.GetLang("LANG_WARNING"));

                return;
            }

            // Rooms whose key string is in PlacedModelRooms are dropped, so with key "R-12"
            // placed, a room with that key never shows up.
            if (DbItemsOnSelectedLevel.Count > 0 && PlacedModelRooms != null && PlacedModelRooms.Count > 0)
                DbItemsOnSelectedLevel =
                        DbItemsOnSelectedLevel
                        .Where(r => !PlacedModelRooms.Contains(Convert.ToString(r.GetValue(RoomAttributeConfiguration.GaltenixAttributeKeyDefinition))))
                        .ToList();

            Notify(() => DbItemsOnSelectedLevel);

            // Choosing the first room also re-checks LinkCommand through the SelectedDbItem
            // setter.
            if (DbItemsOnSelectedLevel.Count > 0)
                SelectedDbItem = DbItemsOnSelectedLevel.First();
        }

        /// <summary>
        /// Linking is possible with any selected item, or in area mode while a real level node is
        /// chosen; the project node does not count.
        /// </summary>
        private bool SelectRoomCanExecute(object param)
        {
            return SelectedGaltenixItem != null || (SelectedObjectType == SelectedObjectTypes.Area && SelectedLevel is RoomLevelViewModel);
        }

        /// <summary>
        /// Re-queries only when the project node is already selected; otherwise it selects the
        /// project node instead of querying here.
        /// </summary>
        private void RefreshRoomSearch(object param)
        {
            if (SelectedLevel is ProjectLevelViewModel)
                RefreshDbItemList();
            else
                SelectedLevel = Levels.First(l => l is ProjectLevelViewModel);
        }
        #endregion Refresh / Search
        #region Linking / New / Unlink
        /// <summary>
        /// Saves the search text, level, search field and update flag; id 0 is written for the
        /// project node or when nothing is selected, which the constructor reads as "no saved
        /// level".
        /// </summary>
        protected virtual void HandleWindowClosing(object param)
        {
            Registry.WriteString(Registry.Key.GaltenixRoomFilter, DbItemsFilter);

            if (SelectedLevel != null && SelectedLevel.DataObject != null)
                Registry.WriteInt(Registry.Key.GaltenixLinkRoomLastLevel, ((RoomLevel)SelectedLevel.DataObject).Id);
            else
                Registry.WriteInt(Registry.Key.GaltenixLinkRoomLastLevel, 0);

            // A null search field writes nothing, so the previously saved field is kept.
            if (SelectedDbItemsFilterAttribute != null)
                Registry.WriteString(Registry.Key.GaltenixRoomFilterField, SelectedDbItemsFilterAttribute.StringId);

            Registry.WriteBoolean(Registry.Key.UpdateRoomWhenLink, UpdateGaltenixData);
        }

        protected void NewItem()
        {
            // Dispatches on the current page; an unknown page value creates nothing.
            switch (selectedPage)
            {
                case RoomTab:
                    NewRoom();
                    break;
                case TemplatesTab:
                    NewStandardRoom();
                    break;
                case LevelsTab:
                    NewRoomLevel();
                    break;
            }
        }

        private void NewRoomLevel()
        {
            if (RoomLevelAttributeConfiguration?.IsValid != true)
            {
                CommonDialogService.ShowMessageBox(
                    this, Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The name is prefilled but the number is not, so OK stays disabled until a number is
            // entered.
            var vm = new RoomLevelVM { Name = CurrentModelElementName };

            CommonDialogService.ShowDialog<Views.NumberNameDialog>(this, vm);

            if (!vm.OK)
                return;

            var level = new RoomLevel
            {
                ProjectId = Project.Id,
                Number = vm.Number,
                Name = vm.Name
            };

            // The new level is placed under the selected level; with the project node selected it
            // has no parent.
            if (SelectedLevel.DataObject is RoomLevel parent)
                level.Parent = parent;

            // On a failed save the method returns before the tree or the selection is changed.
            var persister = new DbItemPersisterBase<RoomLevel>(DbItemMapperManager.GetInstance<RoomLevel>(), sqlExecuter);

            if (!persister.Save(level))
                return;

            var vmLevel = new RoomLevelViewModel(level);

            SelectedLevel.AddChild(vmLevel);
            SelectedLevel = vmLevel;

            // With a RoomLevel stored here, SelectedDbItem and SelectedTemplate both return null,
            // but SelectRoomCanExecute still sees an item.
            SelectedGaltenixItem = level;

            LinkRoom(true);
        }

        private void NewStandardRoom()
        {
            if (StandardroomAttributeConfiguration?.IsValid != true)
            {
                CommonDialogService.ShowMessageBox(
                    this, Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The user must confirm with OK; any other answer stops before a record is created.
            var msg = Language.GetLangWithPunctuation("LANG_THIS_WILL_CREATE_A_NEW_TEMPLATE_SO_WOULD_YOU_LIKE_TO_CONTINUE");

            var result = CommonDialogService.ShowMessageBox(
                this,
                msg,
                Language.GetLang("LANG_CREATE_NEW_TEMPLATE_IN_GALTENIX"),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question);

            if (result != MessageBoxResult.OK)
                return;

            // An empty template is saved first, so the record exists before LinkRoom(true) runs.
            var template = new RoomTemplate();
            var persister = dbItemPersisterFactory.Get<RoomTemplate>();

            if (!persister.Save(template))
                return;

            SelectedGaltenixItem = template;

            LinkRoom(true);

            // The name is checked only after linking; when it is still empty it falls back to
            // CurrentModelElementName and is saved again, without checking that second save's
            // result.
            if (IsNullOrEmpty(template.Name))
            {
                template.Name = CurrentModelElementName;

                persister.Save(template);
            }
        }

        private void NewRoom()
        {
            if (RoomAttributeConfiguration?.IsValid != true)
            {
                CommonDialogService.ShowMessageBox(
                    this,
                    Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The prompt names the target level by its tree label.
            var msg = Language.GetLangWithPunctuation("LANG_THIS_WILL_CREATE_A_NEW_ROOM_IN_X_AND_LINK_IT_SO_WOULD_YOU_LIKE_TO_CONTINUE", SelectedLevel.Label);

            var result = CommonDialogService.ShowMessageBox(
                this,
                msg,
                Language.GetLang("LANG_CREATE_NEW_ROOM_IN_GALTENIX"),
                MessageBoxButton.OKCancel,
                MessageBoxImage.Question);

            if (result != MessageBoxResult.OK)
                return;

            // The cast relies on the selected node holding a RoomLevel, which NewCommandCanExecute
            // demands on the room tab.
            var room = new Room { RoomLevel = (RoomLevel)SelectedLevel.DataObject };
            var persister = dbItemPersisterFactory.Get<Room>();

            if (!persister.Save(room))
                return;

            // The setter raises the notification and re-checks LinkCommand; the next line stores
            // the same room in the shared backing item again.
            SelectedDbItem = room;
            SelectedGaltenixItem = room;

            LinkRoom(true);

            if (IsNullOrEmpty(room.Name))
            {
                room.Name = CurrentModelElementName;

                persister.Save(room);
            }
        }

        /// <summary>
        /// On the room tab, New needs a selected level with no children, so the project node or a
        /// level with sublevels gives false; other tabs need only write access, and without write
        /// access the result is always false.
        /// </summary>
        private bool NewCommandCanExecute(object obj) =>
            ((selectedPage == RoomTab && SelectedLevel != null && SelectedLevel.DataObject is RoomLevel &&
              !SelectedLevel.HasChildren) || selectedPage != RoomTab) && UserHasGaltenixWriteAccess;
        #endregion Linking / New / Unlink
    }
}
