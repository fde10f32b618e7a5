/*
 * Drives a WPF window that links a model element to a room, room template or room level stored in
 * the database. The constructor loads the project's room levels into a tree under a project root
 * node. It restores the last search text, filter field, level and update-on-link choice from the
 * registry, and sets default list columns. RefreshDbItemList queries rooms by text, level or
 * project and an optional model filter, then drops rooms already placed in the model. The New
 * actions create and save an item, make it the selected item and call the subclass's LinkRoom with
 * true, and HandleWindowClosing writes the window state back to the registry.
 */
namespace Torvoza.Galtenix.ViewModel
{
    #region USING

    using AddIns.UI.Common;
    using Frontend.Controls.WPF.GridListView;
    using Frontend.Controls.WPF.GridListView.AddRemoveColumns;
    using Frontend.Controls.WPF.GridListView.Builders;
    using Frontend.Controls.WPF.GridListView.Builders.Core;
    using Frontend.Controls.WPF.TreeView;
    using Frontend.Infrastructure.Commands;
    using Frontend.Infrastructure.Registry;
    using Frontend.WPF.Dialogs;
    using Frontend.WPF.ViewModel;
    using Infrastructure.Data;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;
    using Infrastructure.ORM.Attribute;
    using Infrastructure.ORM.Filter;
    using Infrastructure.ORM.Persistence;
    using Infrastructure.ORM.Property.Mapper;
    using Integration.Concepts;
    using Languages;
    using Torvoza.Galtenix.Classes;
    using Torvoza.Galtenix.ORM.Persistence;
    using Torvoza.Galtenix.View;
    using Torvoza.Galtenix.View.LinkBaseViews;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Domain;
    using Domain.Services;
    using Domain.Services.Rooms;
    using Frontend.Infrastructure.DI;
    using Frontend.WPF.Services;
    using ProjectBase = Torvoza.Galtenix.Classes.ProjectBase;
    using ViewModelBase = Frontend.WPF.ViewModel.ViewModelBase;

    #endregion

    /// <summary>
    /// Abstract base for the room link windows. Subclasses supply linking, unlinking, template and
    /// current-list refresh and tab visibility, and they set the three attribute configurations
    /// that every check here depends on.
    /// </summary>
    public abstract class LinkRoomViewModelBase : LinkViewModelBase
    {
        /// <summary>
        /// Kind of model element being linked. Area switches the window into area link mode, in
        /// which the room list is not refreshed and linking needs only a real level.
        /// </summary>
        public enum SelectedObjectTypes
        {
            None,
            Room,
            Space,
            Area,
        }

        /// <summary>
        /// Tab indexes compared with SelectedTab; they decide which attribute configuration applies
        /// and which New action runs.
        /// </summary>
        protected const int RoomTab = 0;
        protected const int TemplatesTab = 1;
        protected const int LevelsTab = 2;

        private readonly ISqlExecuter sqlExecuter;
        private readonly IProject project;
        private readonly IColumnBuilder<Room> roomColumnBuilder;

        /// <summary>
        /// Read once in the constructor for RoomRights; later permission checks use
        /// UserHasGaltenixWriteAccess.
        /// </summary>
        private readonly IUserPermission user;
        private SelectedObjectTypes selectedObjectType;
        private int selectedPage;

        protected LinkRoomViewModelBase
            (ISqlExecuter sqlExecuter,
                IProject project,
                IColumnBuilderFactory columnBuilderFactory,
                IItemPropertyMapper<Room> roomPropertyMapper,
                IUserPermission user)
        {
            this.sqlExecuter = sqlExecuter;
            this.project = project;
            this.roomColumnBuilder = columnBuilderFactory.Create<Room>();
            this.RoomTemplateColumnBuilder = columnBuilderFactory.Create<RoomTemplate>();
            this.user = user;

            this.selectedObjectType = SelectedObjectTypes.None;
            // Restores the last search text. The filter field is matched by StringId, so if no
            // searchable attribute has the stored id the selection stays null and
            // RefreshDbItemList applies no text filter.
            this.DbItemsFilter = Registry.ReadString(Registry.Key.GaltenixRoomFilter);
            this.SearchableAttributes = GetRoomFilterTextAttributes.BuildSearchableAttributes(roomPropertyMapper)
                .ToList();
            this.SelectedDbItemsFilterAttribute = this.SearchableAttributes.FirstOrDefault(filter =>
                filter.StringId == Registry.ReadString(Registry.Key.GaltenixRoomFilterField));

            this.Notify(() => this.SelectedDbItemsFilterAttribute);
            this.Notify(() => this.SearchableAttributes);
            // LinkCommand links an existing item, so it passes false; the New paths pass true
            // after creating the item.
            this.LinkCommand = new DelegateCommand(o => this.LinkRoom(false), this.SelectRoomCanExecute);
            this.UnlinkCommand = new DelegateCommand(this.UnlinkRoom, this.UnlinkRoomCanExecute);
            this.RefreshDbItemsCommand = new DelegateCommand(this.RefreshRoomSearch);
            this.ViewModelCloseCommand = new DelegateCommand(o => this.Close());
            this.WindowCloseCommand = new DelegateCommand(o => this.HandleWindowClosing(o));
            this.BuildDbItemsOnSelectedLevelCommand = new DelegateCommand(_ => this.RefreshDbItemList());
            this.ReBuildTemplatesCommand = new DelegateCommand(_ => this.RefreshTemplateList());
            this.NewCommand = new DelegateCommand(_ => this.NewItem(), this.NewCommandCanExecute);

            // Only Write room rights allow updating the database on link; without them the
            // remembered choice is ignored and UpdateGaltenixData is forced to false.
            if (this.user.RoomRights == PermissionLevel.Write)
            {
                this.UserHasGaltenixWriteAccess = true;
                this.UpdateGaltenixData = Registry.ReadBoolean(Registry.Key.UpdateRoomWhenLink);
            }
            else
            {
                this.UserHasGaltenixWriteAccess = false;
                this.UpdateGaltenixData = false;
            }

            // Loads all room levels of the injected project in one query; they are wired into a
            // tree by ParentId below.
            IEnumerable<RoomLevel> roomLevels = DbItemBuilderFactory
                .CreateLegacy(() => this.sqlExecuter, () => this.project, DbItemMapperFactory.Instance)
                .Get<RoomLevel>()
                .Filter(f => f.Where(x => x.ProjectId).IsEqualTo(this.project.Id))
                .Get();

            // Keyed by level Id so each parent can be found directly; a duplicate Id would make
            // Add throw.
            var levelVms = new Dictionary<int, RoomLevelViewModel>();
            roomLevels.ForEach(l => { levelVms.Add(l.Id, new RoomLevelViewModel(l)); });

            foreach (RoomLevel level in roomLevels)
            {
                if (level.ParentId != null)
                {
                    // A ParentId that is not among this project's levels is skipped instead of
                    // throwing on the dictionary lookup.
                    if (levelVms.ContainsKey(level.ParentId.Value))
                    {
                        levelVms[level.ParentId.Value].AddChild(levelVms[level.Id]);
                    }
                }
            }

            var topLevel = new ProjectLevelViewModel
            {
                IsExpanded = true,
            };

            // Entries whose Parent is null hang under the project root node, which is the only top
            // item of Levels.
            levelVms.Where(vm => vm.Value.Parent == null)
                .ForEach(vm => { topLevel.AddChild(vm.Value); });

            this.Levels = new ObservableCollection<TreeViewItemViewModel>
            {
                topLevel,
            };

            // A stored id of 0, which is written on close when the root was selected, or an id
            // missing from this project falls back to the project root node.
            int lastSelectedLevelId = Registry.ReadInt(Registry.Key.GaltenixLinkRoomLastLevel);

            if (lastSelectedLevelId > 0 && levelVms.ContainsKey(lastSelectedLevelId))
            {
                levelVms[lastSelectedLevelId].IsExpanded = true;
                this.SelectedLevel = levelVms[lastSelectedLevelId];
            }
            else
            {
                this.SelectedLevel = topLevel;
            }

            // The room and template lists each get default columns and a column manager under a
            // distinct name.
            this.roomColumnBuilder.SetDefaultColumn(x => x.RoomFunctionNumber, 80);
            this.roomColumnBuilder.SetDefaultColumn(x => x.FullName, 120);
            this.roomColumnBuilder.SetDefaultColumn(x => x.Description, 80);
            this.roomColumnBuilder.SetDefaultColumn(x => x.ProgramArea, 60);
            this.DbItemsListColumns = this.roomColumnBuilder.CreateColumnManager("LinkRoomWindow.Room");

            this.RoomTemplateColumnBuilder.SetDefaultColumn(x => x.RoomFunctionNumber, 80);
            this.RoomTemplateColumnBuilder.SetDefaultColumn(x => x.Name, 120);
            this.RoomTemplateColumnBuilder.SetDefaultColumn(x => x.Description, 80);
            this.RoomTemplateColumnBuilder.SetDefaultColumn(x => x.ProgramArea, 60);
            this.TemplateListColumns = this.RoomTemplateColumnBuilder.CreateColumnManager("LinkRoomWindow.RoomTemplate");
        }

        /// <summary>
        /// Setting this notifies both area mode flags so bound controls switch. It neither
        /// refreshes the list nor re-evaluates LinkCommand.
        /// </summary>
        public SelectedObjectTypes SelectedObjectType
        {
            get => this.selectedObjectType;

            set
            {
                this.selectedObjectType = value;
                this.Notify(() => this.IsInAreaLinkMode);
                this.Notify(() => this.IsNotInAreaLinkMode);
            }
        }

        /// <summary>
        /// Returns the shared selected item only when it is a Room and null while a template or
        /// level is selected. The setter writes SelectedGaltenixItem, so it also replaces a
        /// selected template, and it re-evaluates LinkCommand.
        /// </summary>
        public override DbParametricItem SelectedDbItem
        {
            get
            {
                return this.SelectedGaltenixItem as Room;
            }

            set
            {
                this.SelectedGaltenixItem = value;
                this.Notify(() => this.SelectedDbItem);
                this.LinkCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Static current instance, not the injected project that the level queries and the project
        /// filter use.
        /// </summary>
        public ProjectBase Project => ProjectBase.CurrentInstance;

        public sealed override List<IAttributeDescriptor> SearchableAttributes { get; }

        public override string AttributeConfigurationName =>
            this.SelectedAttributeConfiguration?.Name ?? string.Empty;

        /// <summary>
        /// Picked by SelectedTab: the templates tab uses the standard room configuration, the
        /// levels tab the room level one, and any other index the room one.
        /// </summary>
        public IAttributeConfigurationExtended SelectedAttributeConfiguration
        {
            get
            {
                if (this.SelectedTab == TemplatesTab)
                {
                    return this.StandardroomAttributeConfiguration;
                }

                if (this.SelectedTab == LevelsTab)
                {
                    return this.RoomLevelAttributeConfiguration;
                }

                return this.RoomAttributeConfiguration;
            }
        }

        public IList<RoomTemplate> Templates { get; protected set; }

        /// <summary>
        /// Shares SelectedGaltenixItem with SelectedDbItem; reading gives null when a room or level
        /// is selected.
        /// </summary>
        public RoomTemplate SelectedTemplate
        {
            get => this.SelectedGaltenixItem as RoomTemplate;

            set
            {
                this.SelectedGaltenixItem = value;
                this.Notify(() => this.SelectedTemplate);
                this.LinkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsNotInAreaLinkMode => this.selectedObjectType != SelectedObjectTypes.Area;

        public bool IsInAreaLinkMode => this.selectedObjectType == SelectedObjectTypes.Area;

        /// <summary>
        /// Virtual so subclasses can add conditions; by default the tab is disabled in area link
        /// mode.
        /// </summary>
        public virtual bool IsRoomTemplatesTabEnabled => this.IsNotInAreaLinkMode;

        public DelegateCommand RemoveExtraFilter { get; protected set; }

        /// <summary>
        /// Changing tab re-evaluates NewCommand, whose availability depends on the tab, and has the
        /// subclass reload that tab's list.
        /// </summary>
        public int SelectedTab
        {
            get => this.selectedPage;

            set
            {
                this.selectedPage = value;
                this.NewCommand.RaiseCanExecuteChanged();
                this.RefreshCurrentList();
            }
        }

        /// <summary>
        /// Collapsed when no model filter is set; otherwise the visibility the filter object
        /// carries.
        /// </summary>
        public Visibility ModelFilterVisibility
        {
            get
            {
                if (this.ModelFilter != null)
                {
                    return this.ModelFilter.ExtraFilterVisibility;
                }

                return Visibility.Collapsed;
            }
        }

        public ModelFilterInfo ModelFilter { get; set; }
        public abstract Visibility TemplatesTabVisibility { get; }
        public abstract Visibility FunctionsTabVisibility { get; }

        public override bool IsWriteToGaltenixExpected => true;

        /// <summary>
        /// Key values, as strings, of rooms already placed in the model; RefreshDbItemList hides
        /// matching rooms. Null or empty hides nothing.
        /// </summary>
        protected HashSet<string> PlacedModelRooms { get; set; }

        /// <summary>
        /// Single selection shared by rooms, templates and levels; LinkCommand can execute whenever
        /// it is non-null.
        /// </summary>
        protected DbParametricItem SelectedGaltenixItem { get; set; }

        protected IAttributeConfigurationExtended StandardroomAttributeConfiguration { get; set; }

        protected IAttributeConfigurationExtended RoomLevelAttributeConfiguration { get; set; }

        protected IAttributeConfigurationExtended RoomAttributeConfiguration { get; set; }

        protected string CurrentModelElementName { get; set; }

        protected IColumnBuilder<RoomTemplate> RoomTemplateColumnBuilder { get; private set; }

        protected abstract void LinkRoom(bool newGaltenixItem);

        protected abstract void UnlinkRoom(object o);

        protected abstract bool UnlinkRoomCanExecute(object obj);

        protected abstract void RefreshTemplateList();

        protected abstract void RefreshCurrentList();

        /// <summary>
        /// Checks the configuration for the current tab and shows an error box when it is missing
        /// or invalid, returning false. An unknown tab index passes with true.
        /// </summary>
        protected bool CheckAndReportInvalidAttributeConfigurations()
        {
            if (this.SelectedTab == LevelsTab)
            {
                // The comparison with true treats a null configuration the same as an invalid one.
                if (this.RoomLevelAttributeConfiguration?.IsValid != true)
                {
                    DialogServiceBase.CommonDialogService.ShowMessageBox(
                        this,
                        Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                        Language.GetLang("LANG_ERROR"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    return false;
                }
            }
            else if (this.SelectedTab == RoomTab)
            {
                if (this.RoomAttributeConfiguration?.IsValid != true)
                {
                    DialogServiceBase.CommonDialogService.ShowMessageBox(
                        this,
                        Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                        Language.GetLang("LANG_ERROR"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    return false;
                }
            }
            else if (this.SelectedTab == TemplatesTab)
            {
                if (this.StandardroomAttributeConfiguration?.IsValid != true)
                {
                    DialogServiceBase.CommonDialogService.ShowMessageBox(
                        this,
                        Language.GetLang("LANG_INVALID_ROOM_TEMPLATE_CONFIGURATION_INSTRUCTION"),
                        Language.GetLang("LANG_INVALID_ROOM_TEMPLATE_CONFIGURATION"),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Combines up to three filters with And: a text search on the chosen attribute, the
        /// selected level or whole project, and the model filter. It then removes placed rooms and
        /// selects the first remaining room.
        /// </summary>
        protected override void RefreshDbItemList()
        {
            // In area link mode, or before a room configuration is set, the current list is left
            // untouched.
            if ((this.RoomAttributeConfiguration == null) || (this.SelectedObjectType == SelectedObjectTypes.Area))
            {
                return;
            }

            // With an invalid configuration the list is emptied so that stale rows from an earlier
            // query are not shown.
            if (this.RoomAttributeConfiguration?.IsValid != true)
            {
                if (this.DbItemsOnSelectedLevel != null)
                {
                    this.DbItemsOnSelectedLevel.Clear();
                    this.Notify(() => this.DbItemsOnSelectedLevel);
                }

                return;
            }

            DbFilter filter = null;
            var roomFilterAttribute = (DbAttributeDefinition)this.SelectedDbItemsFilterAttribute?.Attribute;

            if (roomFilterAttribute != null && !string.IsNullOrEmpty(this.DbItemsFilter))
            {
                string filterValue;
                // With "*" the user places wildcards, e.g. "A*1" becomes "A%1" and must match the
                // whole value. Without it the text is wrapped, e.g. "A1" becomes "%A1%" and
                // matches anywhere. Backslashes are doubled in both cases, and ILIKE compares
                // without regard to case.
                if (this.DbItemsFilter.Contains("*"))
                {
                    filterValue = this.DbItemsFilter
                        .Trim()
                        .Replace("*", "%")
                        .Replace("\\", "\\\\");
                }
                else
                {
                    filterValue = "%" + this.DbItemsFilter
                                      .Trim()
                                      .Replace("\\", "\\\\") + "%";
                }

                filter = new DbFilter(new DbFilterAttribute(roomFilterAttribute, "ILIKE", filterValue));
            }

            // A real level restricts to rooms on that level, and the project root node restricts
            // to rooms of the injected project.
            if (this.SelectedLevel?.DataObject != null)
            {
                int levelId = ((RoomLevel)this.SelectedLevel.DataObject).Id;
                filter = DbFilter.And(filter, RoomFilters.FilterByLevel(levelId));
            }
            else if (this.SelectedLevel is ProjectLevelViewModel)
            {
                filter = DbFilter.And(filter, RoomFilters.FilterByProject(this.project.Id));
            }
            else if (this.DbItemsFilter == null)
            {
                this.DbItemsOnSelectedLevel.Clear();
                this.Notify(() => this.DbItemsOnSelectedLevel);
                return;
            }

            // Only attributes shown as columns are loaded, plus the key attribute that the
            // placed-room check reads. AddUnique avoids a duplicate when the key is already a
            // column.
            IList<DbAttributeDefinition> attributes = this.roomColumnBuilder
                .GetAttributesForColumnDefinitions(this.DbItemsListColumns.ColumnCollection)
                .ToList();

            attributes.AddUnique(this.RoomAttributeConfiguration.GaltenixAttributeKeyDefinition);

            if (this.ModelFilter != null)
            {
                filter = DbFilter.And(filter, this.ModelFilter.ModelFilter);
            }

            DbItemBuilder<Room> itemBuilder = DbItemBuilderFactory
                .CreateLegacy(() => this.sqlExecuter, () => ProjectBase.CurrentInstance, DbItemMapperFactory.Instance)
                .Get<Room>();

            // A query needing too many joins, e.g. from many columns, ends with a warning. The
            // list keeps its previous contents and no notification is raised.
            try
            {
                this.DbItemsOnSelectedLevel = itemBuilder
                    .GetItems(attributes, filter)
                    .Cast<DbParametricItem>()
                    .ToList();
            }
            catch (TooManyJoinsException)
            {
                Container.Instance
                    .Get<IMessageBoxService>()
                    .Warn(Language.GetLang("LANG_TOO_MANY_JOINS"), Language.GetLang("LANG_WARNING"));

                return;
            }

            // A room is dropped when its key value, converted to a string, is in PlacedModelRooms.
            // Example: placed {"101"} with rooms keyed 101 and 102 leaves only 102.
            if ((this.DbItemsOnSelectedLevel.Count > 0) && (this.PlacedModelRooms != null) &&
                (this.PlacedModelRooms.Count > 0))
            {
                this.DbItemsOnSelectedLevel = this.DbItemsOnSelectedLevel
                    .Where(r => !this.PlacedModelRooms
                        .Contains(Convert.ToString(r
                            .GetValue(this.RoomAttributeConfiguration.GaltenixAttributeKeyDefinition))))
                    .ToList();
            }

            this.Notify(() => this.DbItemsOnSelectedLevel);

            // Selecting through SelectedDbItem also re-evaluates LinkCommand for the new
            // selection.
            if (this.DbItemsOnSelectedLevel.Count > 0)
            {
                this.SelectedDbItem = this.DbItemsOnSelectedLevel.First();
            }
        }

        /// <summary>
        /// Writes back what the constructor reads: the search text, the selected level id (0 for
        /// the project root), the filter field when one is chosen, and the update-on-link choice.
        /// </summary>
        protected virtual void HandleWindowClosing(object param)
        {
            Registry.WriteString(Registry.Key.GaltenixRoomFilter, this.DbItemsFilter);

            if ((this.SelectedLevel != null) && (this.SelectedLevel.DataObject != null))
            {
                Registry.WriteInt(Registry.Key.GaltenixLinkRoomLastLevel,
                    ((RoomLevel)this.SelectedLevel.DataObject).Id);
            }
            else
            {
                Registry.WriteInt(Registry.Key.GaltenixLinkRoomLastLevel, 0);
            }

            if (this.SelectedDbItemsFilterAttribute != null)
            {
                Registry.WriteString(Registry.Key.GaltenixRoomFilterField, this.SelectedDbItemsFilterAttribute.StringId);
            }

            Registry.WriteBoolean(Registry.Key.UpdateRoomWhenLink, this.UpdateGaltenixData);
        }

        /// <summary>
        /// Dispatches the New command by the current tab; any other index does nothing.
        /// </summary>
        protected void NewItem()
        {
            switch (this.selectedPage)
            {
                case RoomTab:
                    this.NewRoom();
                    break;

                case TemplatesTab:
                    this.NewStandardRoom();
                    break;

                case LevelsTab:
                    this.NewRoomLevel();
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Asks for a number and a name in a dialog prefilled with the model element's name. It
        /// saves the level, adds it under the selected tree node and selects it, then links to it
        /// as a new item.
        /// </summary>
        private void NewRoomLevel()
        {
            if (this.RoomLevelAttributeConfiguration?.IsValid != true)
            {
                DialogServiceBase.CommonDialogService.ShowMessageBox(
                    this,
                    Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                return;
            }

            var viewModel = new RoomLevelVM
            {
                Name = this.CurrentModelElementName,
            };

            DialogServiceBase.CommonDialogService.ShowDialog<NumberNameDialog>(this, viewModel);

            // OK stays false unless the dialog's OK command ran, so closing the dialog any other
            // way cancels.
            if (!viewModel.OK)
            {
                return;
            }

            var newItem = new RoomLevel
            {
                ProjectId = this.project.Id,
                Number = viewModel.Number,
                Name = viewModel.Name,
            };

            // On the project root node DataObject is not a RoomLevel, so the new level gets no
            // parent.
            if (this.SelectedLevel.DataObject is RoomLevel level)
            {
                newItem.Parent = level;
            }

            // A failed save returns here, so the tree only gains levels that were stored.
            if (!new DbItemPersisterBase<RoomLevel>(DbItemMapperManager.GetInstance<RoomLevel>(), this.sqlExecuter).Save
                (newItem))
            {
                return;
            }

            var newLevel = new RoomLevelViewModel(newItem);
            this.SelectedLevel.AddChild(newLevel);
            this.SelectedLevel = newLevel;

            this.SelectedGaltenixItem = newItem;

            this.LinkRoom(true);
        }

        /// <summary>
        /// After confirmation this saves an empty template and links it. If linking left it without
        /// a name, it is named after the model element and saved again.
        /// </summary>
        private void NewStandardRoom()
        {
            if (this.StandardroomAttributeConfiguration?.IsValid != true)
            {
                DialogServiceBase.CommonDialogService.ShowMessageBox
                (
                    this,
                    Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );

                return;
            }

            if (DialogServiceBase.CommonDialogService.ShowMessageBox
                (this, "This will create new template and link it. Continue?",
                "Create new template in galteNix", MessageBoxButton.OKCancel,
                MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }

            var newTemplate = new RoomTemplate();
            var templatePresister = new DbItemPersister<RoomTemplate>(null);

            if (!templatePresister.Save(newTemplate))
            {
                return;
            }

            this.SelectedGaltenixItem = newTemplate;
            this.LinkRoom(true);

            // The name is checked after LinkRoom, so a name set during linking is kept and only an
            // empty one is replaced.
            if (string.IsNullOrEmpty(newTemplate.Name))
            {
                newTemplate.Name = this.CurrentModelElementName;
                templatePresister.Save(newTemplate);
            }
        }

        /// <summary>
        /// Same flow as for templates, but the new room belongs to the selected level.
        /// NewCommandCanExecute enables this on the rooms tab only for a real level with no
        /// children, so the cast yields a RoomLevel.
        /// </summary>
        private void NewRoom()
        {
            if (this.RoomAttributeConfiguration?.IsValid != true)
            {
                DialogServiceBase.CommonDialogService.ShowMessageBox
                (
                    this,
                    Language.GetLang("LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION"),
                    Language.GetLang("LANG_ERROR"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );

                return;
            }

            if (DialogServiceBase.CommonDialogService.ShowMessageBox
                (this, $"This will create new room in {this.SelectedLevel.Label} and link it. Continue?",
                    "Create new room in galteNix", MessageBoxButton.OKCancel,
                    MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }

            var room = new Room {RoomLevel = (RoomLevel) this.SelectedLevel.DataObject};
            var roomPersister = new DbItemPersister<Room>(null);

            if (!roomPersister.Save(room))
            {
                return;
            }

            // SelectedDbItem also stores the room as SelectedGaltenixItem and refreshes LinkCommand;
            // the second assignment sets the same value again.
            this.SelectedDbItem = room;
            this.SelectedGaltenixItem = room;
            this.LinkRoom(true);

            if (string.IsNullOrEmpty(room.Name))
            {
                room.Name = this.CurrentModelElementName;
                roomPersister.Save(room);
            }
        }

        /// <summary>
        /// Linking is possible with any selected item, or in area mode with a real level selected
        /// and no item.
        /// </summary>
        private bool SelectRoomCanExecute(object param)
        {
            return (this.SelectedGaltenixItem != null) || (this.SelectedObjectType == SelectedObjectTypes.Area &&
                                                         this.SelectedLevel is RoomLevelViewModel);
        }

        /// <summary>
        /// On the project root node the list is refreshed directly; otherwise only the root node
        /// from Levels is selected.
        /// </summary>
        private void RefreshRoomSearch(object param)
        {
            if (this.SelectedLevel is ProjectLevelViewModel)
            {
                this.RefreshDbItemList();
            }
            else
            {
                this.SelectedLevel = this.Levels.First(l => l is ProjectLevelViewModel);
            }
        }

        /// <summary>
        /// On the rooms tab New needs a real level without children, and on other tabs any
        /// selection will do. In every case write access is required.
        /// </summary>
        private bool NewCommandCanExecute(object obj)
        {
            return ((this.selectedPage == RoomTab && this.SelectedLevel != null &&
                     this.SelectedLevel.DataObject is RoomLevel && !this.SelectedLevel.HasChildren) ||
                    this.selectedPage != RoomTab) && this.UserHasGaltenixWriteAccess;
        }

        /// <summary>
        /// Backs the number and name dialog. OK turns true only through OKCommand, which is enabled
        /// while both strings are non-empty, so the caller reads OK after the dialog closes.
        /// </summary>
        public class RoomLevelVM : ViewModelBase
        {
            private string name;
            private string number;

            public RoomLevelVM()
            {
                this.OKCommand = new DelegateCommand(a =>
                {
                    this.OK = true;
                    this.Close();
                }, o => !string.IsNullOrEmpty(this.Name) && !string.IsNullOrEmpty(this.Number));
            }

            /// <summary>
            /// Both setters re-evaluate OKCommand so the button follows each edit.
            /// </summary>
            public string Name
            {
                get => this.name;

                set
                {
                    this.name = value;
                    this.OKCommand.RaiseCanExecuteChanged();
                }
            }

            public string Number
            {
                get => this.number;

                set
                {
                    this.number = value;
                    this.OKCommand.RaiseCanExecuteChanged();
                }
            }

            public bool OK { get; set; }

            public DelegateCommand OKCommand { get; set; }
        }

        /// <summary>
        /// Holds an extra DbFilter that RefreshDbItemList joins with And, plus the text and
        /// visibility shown for it. IsSet reports whether a filter is present.
        /// </summary>
        public class ModelFilterInfo : ViewModelBase
        {
            private Visibility extraFilterVisibility = Visibility.Collapsed;
            private DbFilter modelFilter;
            private string extraFilterText = string.Empty;

            public DbAttributeDefinition DbAttributeDefinition { get; set; }

            public DbFilter ModelFilter
            {
                get => this.modelFilter;

                set
                {
                    this.modelFilter = value;
                    this.Notify(() => this.ModelFilter);
                }
            }

            public Visibility ExtraFilterVisibility
            {
                get => this.extraFilterVisibility;

                set
                {
                    this.extraFilterVisibility = value;
                    this.Notify(() => this.ExtraFilterVisibility);
                }
            }

            public string ExtraFilterText
            {
                get => this.extraFilterText;

                set
                {
                    this.extraFilterText = value;
                    this.Notify(() => this.ExtraFilterText);
                }
            }

            public bool IsSet => this.ModelFilter != null;

            /// <summary>
            /// Clears the filter and its text and hides the indicator; IsSet then returns false.
            /// </summary>
            public void RemoveFilter()
            {
                this.ModelFilter = null;
                this.ExtraFilterText = null;
                this.ExtraFilterVisibility = Visibility.Collapsed;
            }
        }
    }
}
