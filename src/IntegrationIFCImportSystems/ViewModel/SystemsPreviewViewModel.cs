/*
 * Maintains the flat preview list of the import: each system row is followed, when expanded, by
 * its component rows. It also tracks the user's selection and builds a context menu from it.
 * AddSystem, RemoveSystem and ClearImportSystems manage systems and subscribe to or unsubscribe
 * from each system's component list, whose changes ImportComponentsChanged mirrors into the
 * preview list. Selection changes drive SelectedComponent, its highlight of members shared with
 * other systems, and the context menu. Menu commands either toggle grouping by a property, then
 * raise ListOfComponentsNeedsToBeUpdated, or move components between systems. Every change to the
 * two lock-synchronized collections runs under one lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Domain;
using Frontend.Controls.WPF.ContextMenu;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModels;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Integration.Ifc;
using Integration.IFCImport.Systems.DialogService;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using Languages;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class SystemsPreviewViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly IImportSystemsManager systemsManager;
        private readonly IClassificationSelector systemClassificationSelector;
        private readonly IUserPermission forUser;
        private readonly ObservableCollection<SystemViewModel> importSystems;
        private readonly ObservableCollection<PreviewElementViewModel> previewElements;
        private readonly ObservableCollection<PreviewElementViewModel> selectedPreviewElements;
        private ComponentViewModel selectedComponent;
        /// <summary>
        /// Registered with WPF through EnableCollectionSynchronization. Every change to
        /// importSystems and previewElements takes this lock, so bindings can read them from
        /// another thread while they change.
        /// </summary>
        private readonly object lockObject = new object();
        public SystemsPreviewViewModel(IImportSystemsManager systemsManager, IClassificationSelector systemClassificationSelector, IUserPermission forUser)
        {
            this.systemsManager = systemsManager;
            this.systemClassificationSelector = systemClassificationSelector;
            this.forUser = forUser;
            // The command reacts only to a SystemViewModel parameter. It adds or removes that
            // system's component rows according to the system's current IsExpanded value.
            this.ExpandCollapseCommand = new DelegateCommand((object obj) =>
            {
                SystemViewModel systemVM = obj as SystemViewModel;
                if (systemVM != null)
                {
                    this.AddOrRemoveComponentsToPreviewList(systemVM);
                }
            });
            this.importSystems = new ObservableCollection<SystemViewModel>();
            this.previewElements = new ObservableCollection<PreviewElementViewModel>();
            BindingOperations.EnableCollectionSynchronization(previewElements, lockObject);
            BindingOperations.EnableCollectionSynchronization(importSystems, lockObject);
           
            this.selectedPreviewElements = new ObservableCollection<PreviewElementViewModel>();
            // Selection changes made by the view update SelectedComponent and the context menu
            // through this handler.
            this.selectedPreviewElements.CollectionChanged += this.SelectedPreviewElementsChanged;
        }

        /// <summary>
        /// Raised with the component whose grouping attribute was just added or removed.
        /// </summary>
        public event System.Action<ComponentViewModel> ListOfComponentsNeedsToBeUpdated;

        public DelegateCommand ExpandCollapseCommand { get; private set; }

        public ObservableCollection<PreviewElementViewModel> PreviewElements
        {
            // IView
            get
            {
                return this.previewElements;
            }
        }

        public ComponentViewModel SelectedComponent
        {
            get
            {
                return this.selectedComponent;
            }

            private set
            {
                // The old component's highlight is cleared before the field changes and the new
                // one's is set after, so only the current selection stays highlighted.
                this.SelectedComponentChanged(this.selectedComponent, true);
                this.selectedComponent = value;
                this.Notify("SelectedComponent");
                this.SelectedComponentChanged(this.selectedComponent, false);
            }
        }

        private void SelectedComponentChanged(ComponentViewModel component, bool clear)
        {
            // Components that are not members of several systems get no highlight at all.
            if (component != null && component.IsMultipleSystemMember)
            {
                // highlight all members
                ComponentViewModel baseMember = component.IsDuplicateOf ?? component;
                // The highlight starts from the base member, which is the component this one
                // duplicates or the component itself, and spreads to that member's copies in other
                // systems. White clears the highlight and DeepSkyBlue marks it.
                SolidColorBrush newBrush = clear ? System.Windows.Media.Brushes.White : System.Windows.Media.Brushes.DeepSkyBlue;
                baseMember.ImportCountBackground = newBrush;
                foreach (ComponentViewModel other in baseMember.MembersInOtherSystems)
                {
                    other.ImportCountBackground = newBrush;
                }
            }
        }

        public System.Collections.Generic.IList<PreviewElementViewModel> SelectedPreviewElements
        {
            // 2 way data binding to IView
            get
            {
                return this.selectedPreviewElements;
            }
        }

        public ObservableCollection<ContextMenuItemViewModel> ContextMenuItems
        {
            // context menu, depending on context
            get
            {
                // No selection gives no menu.
                if (this.selectedPreviewElements.Count == 0)
                {
                    return null;
                }

                SystemViewModel selectedSystemVM = (SystemViewModel)this.selectedPreviewElements.FirstOrDefault(e => e is SystemViewModel);
                ComponentViewModel selectedComponentVM = (ComponentViewModel)this.selectedPreviewElements.FirstOrDefault(e => e is ComponentViewModel);
                // A mixed selection of systems and components gets no menu. Otherwise only the
                // first selected system or the first selected component supplies the items.
                if (selectedSystemVM != null && selectedComponentVM != null)
                {
                    return null;
                }

                ObservableCollection<ContextMenuItemViewModel> items = new ObservableCollection<ContextMenuItemViewModel>();
                // The element's own items come first, followed by the move and grouping items
                // added here.
                if (selectedSystemVM != null)
                {
                    foreach (ContextMenuItemViewModel item in selectedSystemVM.ContextMenuItems)
                    {
                        items.Add(item);
                    }

                    this.AddSystemContextMenuItems(items, selectedSystemVM);
                }
                else if (selectedComponentVM != null)
                {
                    foreach (ContextMenuItemViewModel item in selectedComponentVM.ContextMenuItems)
                    {
                        items.Add(item);
                    }

                    this.AddComponentContextMenuItems(items, selectedComponentVM);
                }

                return items;
            }
        }

        /// <summary>
        /// Passed to ComponentViewModel.GetProperties when the grouping submenu is built.
        /// </summary>
        public bool GetInstanceProperties { get; set; }

        public System.Collections.Generic.IEnumerable<SystemViewModel> GetSystems()
        {
            // for database import
            return this.importSystems;
        }

        public void AddSystem(SystemViewModel newSystem)
        {
            if (newSystem == null)
            {
                // A null system is rejected with ArgumentException before any collection is
                // touched.
                throw new System.ArgumentException("The parameter should not be null. The issue will be reported.", "newSystem");
            }

            lock (this.lockObject)
            {
                this.importSystems.Add(newSystem);
                this.previewElements.Add(newSystem);
                // Included systems start expanded, so their component rows are inserted right
                // after the system row. Excluded systems start collapsed.
                newSystem.IsExpanded = newSystem.IsIncluded;
                this.AddOrRemoveComponentsToPreviewList(newSystem);
                // Subscribed last, so components already present are inserted once by the call
                // above and only later additions go through ImportComponentsChanged.
                newSystem.ImportComponents.CollectionChanged += this.ImportComponentsChanged;
            }
        }

        public void ClearImportSystems()
        {
            lock (this.lockObject)
            {
                // Handlers are detached first, so later changes to the removed systems' component
                // lists no longer reach the preview list.
                foreach (SystemViewModel system in this.importSystems)
                {
                    system.ImportComponents.CollectionChanged -= this.ImportComponentsChanged;
                }

                this.importSystems.Clear();
                this.previewElements.Clear();
            }

            this.Notify("PreviewElements");
        }

        public void RemoveSystem(SystemViewModel system)
        {
            lock (this.lockObject)
            {
                this.importSystems.Remove(system);
                this.previewElements.Remove(system);
                // Component rows are removed too. ObservableCollection.Remove of a row that is not
                // present, as with a collapsed system, just returns false.
                foreach (ComponentViewModel component in system.ImportComponents)
                {
                    this.previewElements.Remove(component);
                }

                system.ImportComponents.CollectionChanged -= this.ImportComponentsChanged;
            }
        }

        private void AddOrRemoveComponentsToPreviewList(SystemViewModel forSystem)
        {
            lock (this.lockObject)
            {
                if (forSystem.IsExpanded)
                {
                    // Components are inserted in list order directly after the system row; a
                    // system at index 3 with two components puts them at 4 and 5.
                    int insertIndex = this.previewElements.IndexOf(forSystem);
                    foreach (ComponentViewModel component in forSystem.ImportComponents)
                    {
                        insertIndex++;
                        this.previewElements.Insert(insertIndex, component);
                    }
                }
                else
                {
                    // Collapsing removes every component row of the system.
                    foreach (ComponentViewModel component in forSystem.ImportComponents)
                    {
                        this.previewElements.Remove(component);
                    }
                }
            }
        }

        private void ImportComponentsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            lock (this.lockObject)
            {
                // The event fires after the item is in ImportComponents, so the new component is
                // already part of the list searched below.
                if (args.NewItems != null && args.NewItems.Count > 0)
                {
                    foreach (ComponentViewModel component in args.NewItems)
                    {
                        SystemViewModel system = component.ImportSystem;
                        // component.ImportSystem must already point at the receiving system here.
                        // Components of collapsed systems get no row.
                        if (system.IsExpanded)
                        {
                            // find preview element after which this component should be inserted
                            int insertIndex = 1;
                            // When the component is the only one in its system, its row goes
                            // directly after the system row.
                            if (
                                // no instances in list after system
                                !system.ImportComponents.Any()
                                ||
                                (system.ImportComponents.Count == 1
                                && system.ImportComponents.Last() == component))
                            {
                                insertIndex += this.previewElements.IndexOf(system);
                            }
                            else
                            {
                                // Otherwise it goes after the row of the component just before it.
                                // With the system at 4 and components A, B and then the new C, B
                                // is at 6, so C is inserted at 7.
                                insertIndex += this.previewElements.IndexOf(
                                     system.ImportComponents.TakeWhile(x => x != component).Last());
                            }

                            this.previewElements.Insert(insertIndex, component);
                        }
                    }
                }

                if (args.OldItems != null && args.OldItems.Count > 0)
                {
                    foreach (ComponentViewModel component in args.OldItems)
                    {
                        // Removed components lose their row; a row that is not shown is ignored by
                        // Remove.
                        this.previewElements.Remove(component);
                    }
                }
            }
        }

        private void SelectedPreviewElementsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // SelectedComponent is set only when exactly one element is selected and it is a
            // component. An empty selection, several elements or a lone system clear it.
            if (this.selectedPreviewElements.Count == 0)
            {
                this.SelectedComponent = null;
            }
            else if (this.selectedPreviewElements.Count == 1)
            {
                ComponentViewModel componentVM = this.selectedPreviewElements[0] as ComponentViewModel;
                if (componentVM != null)
                {
                    this.SelectedComponent = componentVM;
                }
                else
                {
                    this.SelectedComponent = null;
                }
            }
            else
            {
                this.SelectedComponent = null;
            }

            // The context menu depends on the selection, so it is reported as changed after every
            // selection change.
            this.Notify("SelectedPreviewElements");
            this.Notify("ContextMenuItems");
        }

        private void AddComponentContextMenuItems(ICollection<ContextMenuItemViewModel> items, ComponentViewModel componentVM)
        {
            // no actions for Components that have already been imported
            if (componentVM.IsAlreadyImported)
            {
                return;
            }

            // Group by context menu items
            ContextMenuItemViewModel groupByItem = new ContextMenuItemViewModel(string.Format("{0}...", Language.GetLang("LANG_GROUPING")), null);
            items.Add(groupByItem);

            // For Instance GlobalId: Replace the label the group by text
            ContextMenuItemViewModel groupByType = new ContextMenuItemViewModel(Language.GetLang("LANG_GROUP_BY_TYPE_OBJECT"), new DelegateCommand<PropertyViewModel>(this.ContextMenuPropertySelected));
            groupByItem.SubMenuItems.Add(groupByType);
            ContextMenuItemViewModel groupByInstance = new ContextMenuItemViewModel(Language.GetLang("LANG_GROUP_BY_SPLIT_INTO_INSTANCES"), new DelegateCommand<PropertyViewModel>(this.ContextMenuPropertySelected));
            groupByItem.SubMenuItems.Add(groupByInstance);

            groupByItem.SubMenuItems.Add(ContextMenuItemViewModel.Separator);
            // Set when a type-level GlobalId property exists. Without one, the group-by-type entry
            // is removed at the end.
            bool hasTypeGlobalId = false;

            // List of all property names
            foreach (PropertyViewModel propertyVM in componentVM.GetProperties(this.GetInstanceProperties, true, true))
            {
               
                // Always Show GlobalId
                if (propertyVM.Name.Equals("GlobalId", System.StringComparison.CurrentCultureIgnoreCase))
                {
                    // The type GlobalId feeds the group-by-type entry and the instance GlobalId
                    // feeds the split-into-instances entry. Each entry is checked when its
                    // property is already grouped by.
                    if (propertyVM.IsTypeProperty)
                    {
                        hasTypeGlobalId = true;
                        groupByType.Parameter = propertyVM;
                        groupByType.IsChecked = propertyVM.IsGroupedBy;
                    }
                    else
                    {
                        groupByInstance.Parameter = propertyVM;
                        groupByInstance.IsChecked = propertyVM.IsGroupedBy;
                    }
                }
                else if (propertyVM.IsGroupedBy || propertyVM.HasManyValues || this.IsAttributeDefinedInConfiguration(componentVM.ImportConfiguration, propertyVM))
                {
                    // Other properties are offered only when they are already grouped by, differ
                    // between objects, or are named in the component's configuration. Each entry
                    // toggles grouping for its property.
                    ContextMenuItemViewModel item = new ContextMenuItemViewModel(propertyVM.Label, new DelegateCommand<PropertyViewModel>(this.ContextMenuPropertySelected));
                    item.Parameter = propertyVM;
                    item.IsChecked = propertyVM.IsGroupedBy;
                    groupByItem.SubMenuItems.Add(item);
                }
            }

            // Remove Grouped by Type option
            if (!hasTypeGlobalId)
            {
                groupByItem.SubMenuItems.Remove(groupByType);
            }

            /* Move to New System */
            ContextMenuItemViewModel moveToNewSystemItem = new ContextMenuItemViewModel(Language.GetLang("LANG_MOVE_TO_NEW_SYSTEM"), new DelegateCommand<ComponentViewModel>(this.CreateSystemWithComponents));
            moveToNewSystemItem.Parameter = componentVM;
            items.Add(moveToNewSystemItem);

            /* Move to System */
            ContextMenuItemViewModel moveToSystemItem = new ContextMenuItemViewModel(Language.GetLang("LANG_MOVE_TO_SYSTEM"), null);
            items.Add(moveToSystemItem);

            SystemViewModel currentSystem = componentVM.ImportSystem;
            // Every other system becomes a target, and choosing one moves the selected elements
            // there.
            foreach (SystemViewModel system in this.importSystems)
            {
                if (system != currentSystem)
                {
                    ContextMenuItemViewModel systemItem = new ContextMenuItemViewModel(system.Label, new DelegateCommand<SystemViewModel>(this.MoveComponentToSystem));
                    systemItem.Parameter = system;
                    moveToSystemItem.SubMenuItems.Add(systemItem);
                }
            }
        }

        private void AddSystemContextMenuItems(ICollection<ContextMenuItemViewModel> items, SystemViewModel systemVM)
        {
            // no actions for Systems that have already been imported
            if (systemVM.IsAlreadyImported)
            {
                return;
            }

            // For a selected system, moving means moving all of its components into the chosen
            // system.
            ContextMenuItemViewModel moveToSystemItem = new ContextMenuItemViewModel(Language.GetLang("LANG_MOVE_TO_SYSTEM"), null);
            items.Add(moveToSystemItem);
            foreach (SystemViewModel system in this.importSystems)
            {
                if (system != systemVM)
                {
                    ContextMenuItemViewModel systemItem = new ContextMenuItemViewModel(system.Label, new DelegateCommand<SystemViewModel>(this.MoveComponentToSystem));
                    systemItem.Parameter = system;
                    moveToSystemItem.SubMenuItems.Add(systemItem);
                }
            }
        }

        private bool IsAttributeDefinedInConfiguration(TdbImportComponentConfiguration config, PropertyViewModel propertyVM)
        {
            // Type properties are looked up among the configuration's type attributes, and all
            // others among its instance attributes.
            if (propertyVM.IsTypeProperty)
            {
                return config.ContainsTypeAttribute(propertyVM.Name);
            }

            return config.ContainsInstanceAttribute(propertyVM.Name);
        }

        private void ContextMenuPropertySelected(PropertyViewModel propertyVM)
        {
            // Menu commands act on the single selected component; without one, nothing changes.
            if (this.SelectedComponent == null)
            {
                return;
            }

            ComponentViewModel componentVM = this.selectedComponent;
            TdbImportComponentConfiguration cmpConfigurations = componentVM.ImportConfiguration;

            // The menu item toggles grouping. A missing attribute configuration is created, as a
            // type or instance attribute according to the property, and an existing one is
            // removed.
            TdbImportComponentAttributeConfiguration attConfig = cmpConfigurations.GetAttributeConfiguration(propertyVM.IfcObject, IfcConfigKey.FromOldFormat(propertyVM.Name));
            if (attConfig == null)
            {
                /* create a new attribute configuration */
                attConfig = propertyVM.IsTypeProperty ? cmpConfigurations.NewTypeAttributeConfiguration() : cmpConfigurations.NewInstanceAttributeConfiguration();
                attConfig.IfcAttribute = propertyVM.Name;
            }
            else
            {
                cmpConfigurations.RemoveAttributeConfiguration(propertyVM.IfcObject, attConfig);
            }

            // The event is skipped when nobody has subscribed.
            this.ListOfComponentsNeedsToBeUpdated?.Invoke(componentVM);
            this.Notify("ContextMenuItems");
        }

        private void CreateSystemWithComponents(ComponentViewModel tmpComponent)
        {
            SystemViewModel selectedSystem = null;

            // iterate over of a copy of the selected items, since the selected item collection changes during system changes
            foreach (ComponentViewModel componentVM in this.selectedPreviewElements.ToList())
            {
                // The new system starts from a copy of the first selected component's system
                // configuration, so later changes to it leave the source system untouched.
                TdbImportConfiguration config = componentVM.ImportSystem.Configuration.Clone();
                if (selectedSystem == null)
                {
                    selectedSystem = new SystemViewModel(config, new ObservableCollection<ComponentViewModel>(), this, this.systemsManager, this.systemClassificationSelector, this.forUser)
                    {
                        Name = "New system",
                        IsExpanded = true,
                        IsIncluded = true,
                        IsSelected = true
                    };
                    // Added before the first move, so the new system already has its expanded
                    // preview row when components arrive.
                    this.AddSystem(selectedSystem);
                }

                this.MoveComponentToSystem(componentVM, componentVM.ImportSystem, selectedSystem);
                componentVM.IsSelected = true;
            }
        }

        private void MoveComponentToSystem(SystemViewModel system)
        {
            // iterate over of a copy of the selected items, since the selected item collection changes during system changes
            foreach (PreviewElementViewModel selected in this.selectedPreviewElements.ToList())
            {
                SystemViewModel systemVM = selected as SystemViewModel;
                if (systemVM != null)
                {
                    // ToArray takes a copy because each move removes one component from
                    // ImportComponents.
                    foreach (ComponentViewModel componentVM in systemVM.ImportComponents.ToArray())
                    {
                        this.MoveComponentToSystem(componentVM, systemVM, system);
                    }
                }
                else
                {
                    ComponentViewModel componentVM = selected as ComponentViewModel;
                    if (componentVM != null)
                    {
                        this.MoveComponentToSystem(componentVM, componentVM.ImportSystem, system);
                    }
                }
            }
        }

        private void MoveComponentToSystem(ComponentViewModel componentVM, SystemViewModel currentSystemVM, SystemViewModel newSystemVM)
        {
            // The component's type comes from the first IsTypedBy relation of its first import
            // instance, so ImportInstances must hold at least one entry.
            IfcObject firstObject = componentVM.ImportInstances[0].Instance;
            IfcTypeObject typeObject = null;
            if (firstObject.IsDefinedBy != null)
            {
                IfcRelDefinesByType typeRel = firstObject.IsTypedBy.FirstOrDefault();
                if (typeRel != null)
                {
                    typeObject = typeRel.RelatingType;
                }
            }

            // determine import config for the new system based on the type and instance of the component
            // don't overwrite the current configuration of the component
            TdbImportComponentConfiguration newConfig = newSystemVM.Configuration.GetComponentConfiguration(typeObject, firstObject);

            // update component
            currentSystemVM.ImportComponents.Remove(componentVM);
            // ImportSystem is switched before the component is added to the new system, because
            // ImportComponentsChanged reads it to decide whether and where to insert the row. The
            // removal just before drops the old row.
            componentVM.ImportSystem = newSystemVM;

            // updates
            newSystemVM.ImportComponents.Add(componentVM);
            // The component takes over the inclusion state of its new system.
            if (newSystemVM.IsIncluded != componentVM.IsIncluded)
            {
                componentVM.IsIncluded = newSystemVM.IsIncluded;
            }

            // The new configuration is handed over only after the component is in its new system's
            // list.
            componentVM.HandleComponentMoved(newSystemVM, newConfig);

            // handle the old system if it is empty
            if (currentSystemVM.ImportComponents.Count == 0)
            {
                // remove when this is an empty new system, otherwise exclude it from the import
                if (currentSystemVM.IfcSystem == null)
                {
                    this.RemoveSystem(currentSystemVM);
                }
                else
                {
                    currentSystemVM.IsIncluded = false;
                }
            }

            // The move menus list the systems, and a move can add or remove systems, so the menu
            // is reported as changed after every move.
            this.Notify("ContextMenuItems");
        }
    }
}
