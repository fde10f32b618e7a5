/*
 * Backs the dialog for editing IFC import configurations, where each configuration holds component
 * configurations that list IFC class names plus instance and type attributes. The constructor
 * loads every stored configuration, wraps each in a view model and selects the one whose name
 * matches the passed configuration. Selection cascades downward: choosing an import configuration
 * swaps in its component collection, whose setter picks the first component, whose setter picks
 * the first class and possibly an attribute. Each step refreshes the can-execute state of the
 * commands that depend on it. The add and remove methods change the collections at the selected
 * level, save or delete through the child view models, and set IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using Desktop.Common.Filter;
using Domain;
using Domain.Ifc;
using Domain.Services.Filter;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.Extensions;
using Frontend.WPF.ViewModels;
using Ifc.Base.IfcClasses;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Integration.IFCImport.Systems.ImportConfiguration;

namespace Integration.IFCImport.Systems.ViewModel
{
    public class IfcImportEditConfigurationViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        /// <summary>
        /// Apart from dbItemMapperBuilderFactory, these injected services are not used directly
        /// here; they are only passed on to each child view model this class creates.
        /// </summary>
        private readonly IUser user;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
        private readonly IDbItemBuilderFactory dbItemMapperBuilderFactory;
        private readonly ISearchColumnDefinitionBuilder definitionBuilder;
        private readonly IDbItemPersister<TdbIfcImportConfiguration> importConfigurationPersister;
        private readonly IDbItemPersister<TdbIfcImportComponentConfiguration> componentConfigurationPersister;
        private readonly IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister;
        private readonly ISearchFactory searchFactory;

        private ObservableCollection<IfcImportConfigurationViewModel> importConfigurationViewModels;
        /// <summary>
        /// Backing fields for the selection levels; each setter below compares, assigns, notifies
        /// and then cascades to the level beneath.
        /// </summary>
        private IfcImportConfigurationViewModel selectedImportConfigurationViewModel;
        private ObservableCollection<IfcImportComponentConfigurationViewModel> componentConfigurationViewModels;
        private IfcImportComponentConfigurationViewModel selectedComponentConfigurationViewModel;
        /// <summary>
        /// Cache of candidate IFC class names, filled by reflection on the first read of
        /// IfcClassNames.
        /// </summary>
        private ObservableCollection<string> ifcClassNames;
        private IfcImportClassViewModel selectedIfcClassNameViewModel;
        private IfcImportComponentAttributeConfigurationViewModel selectedInstanceAttributeViewModel;
        private IfcImportComponentAttributeConfigurationViewModel selectedTypeAttributeViewModel;

        /// <summary>
        /// tdbImportConfiguration only chooses the initial selection by name. When it is null or no
        /// loaded configuration has its name, the first-item selection made by the
        /// ImportConfigurationViewModels setter is replaced by null.
        /// </summary>
        public IfcImportEditConfigurationViewModel(IUser user, IItemPropertyMapperFactory itemPropertyMapperFactory, IDbItemBuilderFactory dbItemMapperBuilderFactory, ISearchColumnDefinitionBuilder definitionBuilder, IDbItemPersister<TdbIfcImportConfiguration> importConfigurationPersister, IDbItemPersister<TdbIfcImportComponentConfiguration> componentConfigurationPersister, IDbItemPersister<TdbIfcImportComponentAttributeConfiguration> attributeConfigurationPersister, ISearchFactory searchFactory, TdbImportConfiguration tdbImportConfiguration)
        {
            this.user = user;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            this.dbItemMapperBuilderFactory = dbItemMapperBuilderFactory;
            this.definitionBuilder = definitionBuilder;
            this.importConfigurationPersister = importConfigurationPersister;
            this.componentConfigurationPersister = componentConfigurationPersister;
            this.attributeConfigurationPersister = attributeConfigurationPersister;
            this.searchFactory = searchFactory;
            // The commands are created before any selection is set because the selection setters
            // call RaiseCanExecuteChanged on them, which would throw on a null command.
            this.AddComponentConfigurationCommand = new DelegateCommand(this.AddComponentConfiguration, this.CanAddComponentConfiguration);
            this.AddIfcClassCommand = new DelegateCommand(this.AddIfcClassName, this.CanAddIfcClass);
            this.AddImportConfigurationCommand = new DelegateCommand(this.AddImportConfiguration);
            this.AddInstanceAttributeCommand = new DelegateCommand(this.AddInstanceAttribute, this.CanAddInstanceAttribute);
            this.AddTypeAttributeCommand = new DelegateCommand(this.AddTypeAttribute, this.CanAddTypeAttribute);
            this.CloseCommand = new DelegateCommand(o => this.Close(o));
            this.RemoveComponentConfigurationCommand = new DelegateCommand(this.RemoveComponentConfiguration, this.CanRemoveComponentConfiguration);
            this.RemoveIfcClassCommand = new DelegateCommand(this.RemoveIfcClass, this.CanRemoveIfcClass);
            this.RemoveImportConfigurationCommand = new DelegateCommand(this.RemoveImportConfiguration, this.CanRemoveImportConfiguration);
            this.RemoveInstanceAttributeCommand = new DelegateCommand(this.RemoveInstanceAttribute, this.CanRemoveInstanceAttribute);
            this.RemoveTypeAttributeCommand = new DelegateCommand(this.RemoveTypeAttribute, this.CanRemoveTypeAttribute);
            // Assigning the list already selects its first entry; the next line then overrides
            // that choice.
            this.ImportConfigurationViewModels = GetIfcImportConfigurationViewModels();
            this.SelectedImportConfigurationViewModel = this.importConfigurationViewModels.FirstOrDefault(c => c.TdbIfcImportConfiguration.Name.Equals(tdbImportConfiguration?.Name));
            // This sort handler is attached only to the collection current at this point;
            // collections swapped in later by selecting another import configuration do not get
            // it, and AddComponentConfiguration applies the sort directly instead.
            this.ComponentConfigurationViewModels.CollectionChanged += (sender, args) => this.OnComponentConfigurationViewModelsChanged();
        }

        /// <summary>
        /// Set to true by every selection change and every add or remove, and nothing in this class
        /// sets it back to false. With at least one stored configuration it is already true after
        /// construction, because the initial selection runs through the setter. With none, both
        /// selection attempts hit the equality check and it stays false.
        /// </summary>
        public bool IsDirty
        {
            get;
            private set;
        }

        public ObservableCollection<IfcImportConfigurationViewModel> ImportConfigurationViewModels
        {
            get => this.importConfigurationViewModels;
            private set
            {
                this.importConfigurationViewModels = value;
                this.Notify("ImportConfigurationViewModels");
                // Selecting the first entry, or null for an empty list, cascades into the
                // component, class and attribute selections.
                this.SelectedImportConfigurationViewModel = this.ImportConfigurationViewModels.FirstOrDefault();
            }
        }

        public IfcImportConfigurationViewModel SelectedImportConfigurationViewModel
        {
            get => this.selectedImportConfigurationViewModel;
            set
            {
                // Returning early means re-selecting the same item raises no notifications and
                // does not mark the dialog dirty.
                if (Equals(this.selectedImportConfigurationViewModel, value))
                {
                    return;
                }

                this.selectedImportConfigurationViewModel = value;
                this.Notify("SelectedImportConfigurationViewModel");

                if (value != null)
                {
                    // The collection object returned by the configuration's property is held here
                    // directly, so the adds and removes below change that object.
                    this.ComponentConfigurationViewModels = value.ComponentConfigurationViewModels;
                    // Every time a non-null configuration is selected, another handler is attached
                    // that re-raises ComponentConfigurationViewModels on any change to its
                    // collection.
                    this.ComponentConfigurationViewModels.CollectionChanged +=
                        (sender, args) => this.Notify("ComponentConfigurationViewModels");
                }

                // These three commands read selectedImportConfigurationViewModel, so they must be
                // re-queried after it changes.
                this.RemoveImportConfigurationCommand.RaiseCanExecuteChanged();
                this.AddComponentConfigurationCommand.RaiseCanExecuteChanged();
                this.RemoveComponentConfigurationCommand.RaiseCanExecuteChanged();
                this.IsDirty = true;
            }
        }

        public ObservableCollection<IfcImportComponentConfigurationViewModel> ComponentConfigurationViewModels
        {
            // Lazily creates an empty collection, so the getter never returns null, even before
            // any configuration is selected or after null is assigned.
            get => this.componentConfigurationViewModels ?? (this.componentConfigurationViewModels = new ObservableCollection<IfcImportComponentConfigurationViewModel>());
            set
            {
                if (Equals(this.componentConfigurationViewModels, value))
                {
                    return;
                }

                this.componentConfigurationViewModels = value;
                // The first component, or null when the collection is empty, is selected before
                // the collection change is announced, so the class and attribute selections are
                // already updated.
                this.SelectedComponentConfigurationViewModel = value?.FirstOrDefault();
                this.Notify("ComponentConfigurationViewModels");
            }
        }

        public IfcImportComponentConfigurationViewModel SelectedComponentConfigurationViewModel
        {
            get => this.selectedComponentConfigurationViewModel;
            set
            {
                if (object.Equals(this.selectedComponentConfigurationViewModel, value))
                {
                    return;
                }

                this.selectedComponentConfigurationViewModel = value;
                this.Notify("SelectedComponentConfigurationViewModel");

                if (this.selectedComponentConfigurationViewModel != null)
                {
                    // Preselects the first IFC class, or null when the component has none.
                    this.SelectedIfcClassNameViewModel =
                        this.selectedComponentConfigurationViewModel.IfcClassesList.FirstOrDefault();

                    // An attribute is preselected only when exactly one of the two lists has
                    // entries. When both or neither do, both attribute selections are cleared.
                    this.SelectedInstanceAttributeViewModel = null;
                    this.SelectedTypeAttributeViewModel = null;
                    if (this.SelectedComponentConfigurationViewModel.InstanceAttributeViewModels.Count > 0
                        && this.SelectedComponentConfigurationViewModel.TypeAttributeViewModels.Count == 0)
                    {
                        this.SelectedInstanceAttributeViewModel = this.SelectedComponentConfigurationViewModel
                            .InstanceAttributeViewModels.First();
                    }
                    else if (this.SelectedComponentConfigurationViewModel.InstanceAttributeViewModels.Count == 0
                        && this.SelectedComponentConfigurationViewModel.TypeAttributeViewModels.Count > 0)
                    {
                        this.SelectedTypeAttributeViewModel =
                            this.SelectedComponentConfigurationViewModel.TypeAttributeViewModels.First();
                    }
                }

                this.RemoveComponentConfigurationCommand.RaiseCanExecuteChanged();
                this.AddIfcClassCommand.RaiseCanExecuteChanged();
                this.RemoveIfcClassCommand.RaiseCanExecuteChanged();
                this.AddInstanceAttributeCommand.RaiseCanExecuteChanged();
                this.RemoveInstanceAttributeCommand.RaiseCanExecuteChanged();
                this.AddTypeAttributeCommand.RaiseCanExecuteChanged();
                this.RemoveTypeAttributeCommand.RaiseCanExecuteChanged();
                // IsIfcClassNamesEnabled is computed and raises no notification of its own, so its
                // change is announced by hand whenever one of its inputs may have changed.
                this.Notify("IsIfcClassNamesEnabled");
                this.IsDirty = true;
            }
        }

        public ObservableCollection<string> IfcClassNames
        {
            get
            {
                // Built once by reflection over the assembly that defines IfcElement. Every
                // concrete class deriving, directly or further down, from IfcElement or
                // IfcTypeProduct adds its short type name. IsSubclassOf leaves out the two base
                // types themselves, and subclasses in other assemblies are not found.
                if (ifcClassNames == null)
                {
                    Assembly assembly = Assembly.GetAssembly(typeof(IfcElement));
                    Type ifcElementType = typeof(IfcElement);
                    Type ifcElementTypeType = typeof(IfcTypeProduct);
                    ObservableCollection<string> ifcClassNameList = new ObservableCollection<string>();

                    foreach (Type type in assembly.GetTypes())
                    {
                        if (type.IsAbstract || !type.IsClass)
                        {
                            continue;
                        }

                        if (type.IsSubclassOf(ifcElementType))
                        {
                            ifcClassNameList.Add(type.Name);
                        }
                        else if (type.IsSubclassOf(ifcElementTypeType))
                        {
                            ifcClassNameList.Add(type.Name);
                        }
                    }

                    // Sorted with the default string comparer; GetUnusedIfcClassName returns the
                    // first unused name in this order.
                    this.ifcClassNames = new ObservableCollection<string>(ifcClassNameList.OrderBy(x => x));
                }

                return this.ifcClassNames;
            }
            set
            {
                // Assigning null makes the next read rebuild the list by reflection.
                this.ifcClassNames = value;
                this.Notify("IfcClassNames");
            }
        }

        /// <summary>
        ///     Gets/sets the SelectedIfcClassNameViewModel property value.
        /// </summary>
        public IfcImportClassViewModel SelectedIfcClassNameViewModel
        {
            get => this.selectedIfcClassNameViewModel;
            set
            {
                if (this.selectedIfcClassNameViewModel == value)
                {
                    return;
                }

                this.selectedIfcClassNameViewModel = value;
                this.Notify("SelectedIfcClassNameViewModel");
                // IsIfcClassNamesEnabled is not announced here; the component setter and
                // AddIfcClassName announce it after they change this selection.
                this.RemoveIfcClassCommand.RaiseCanExecuteChanged();
                this.IsDirty = true;
            }
        }

        public IfcImportComponentAttributeConfigurationViewModel SelectedInstanceAttributeViewModel
        {
            get => this.selectedInstanceAttributeViewModel;
            set
            {
                if (Equals(this.selectedInstanceAttributeViewModel, value))
                {
                    return;
                }

                this.selectedInstanceAttributeViewModel = value;
                this.Notify("SelectedInstanceAttributeViewModel");
                // Refreshing the remove command in the setter covers every path that changes this
                // selection, including the add and remove methods below.
                this.RemoveInstanceAttributeCommand.RaiseCanExecuteChanged();
                this.IsDirty = true;
            }
        }

        public IfcImportComponentAttributeConfigurationViewModel SelectedTypeAttributeViewModel
        {
            get => this.selectedTypeAttributeViewModel;
            set
            {
                if (Equals(this.selectedTypeAttributeViewModel, value))
                {
                    return;
                }

                this.selectedTypeAttributeViewModel = value;
                this.Notify("SelectedTypeAttributeViewModel");
                this.RemoveTypeAttributeCommand.RaiseCanExecuteChanged();
                this.IsDirty = true;
            }
        }

        /// <summary>
        /// Set to true only by AddImportConfiguration, which raises the notification itself because
        /// this auto-property does not. Nothing here sets it back to false.
        /// </summary>
        public bool TextBoxImportConfigurationNameHasFocus
        {
            get;
            private set;
        }

        /// <summary>
        /// All three selections must be non-null; the component setter and AddIfcClassName announce
        /// changes to it manually.
        /// </summary>
        public bool IsIfcClassNamesEnabled => this.selectedImportConfigurationViewModel != null &&
                                              this.selectedComponentConfigurationViewModel != null &&
                                              this.selectedIfcClassNameViewModel != null;

        public DelegateCommand AddComponentConfigurationCommand
        {
            get;
        }

        public DelegateCommand AddIfcClassCommand
        {
            get;
        }

        public DelegateCommand AddImportConfigurationCommand
        {
            get;
        }

        public DelegateCommand AddInstanceAttributeCommand
        {
            get;
        }

        public DelegateCommand AddTypeAttributeCommand
        {
            get;
        }

        /// <summary>
        /// Unlike the other commands, this one has a public setter and no can-execute predicate.
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand RemoveComponentConfigurationCommand
        {
            get;
        }

        public DelegateCommand RemoveIfcClassCommand
        {
            get;
        }

        public DelegateCommand RemoveImportConfigurationCommand
        {
            get;
        }

        public DelegateCommand RemoveInstanceAttributeCommand
        {
            get;
        }

        public DelegateCommand RemoveTypeAttributeCommand
        {
            get;
        }

        private ObservableCollection<IfcImportConfigurationViewModel> GetIfcImportConfigurationViewModels()
        {
            // Reads every stored import configuration through the builder factory and wraps each
            // in a view model that shares this class's services.
            ObservableCollection<TdbIfcImportConfiguration> importConfigurationList = new ObservableCollection<TdbIfcImportConfiguration>(
                this.dbItemMapperBuilderFactory.Get<TdbIfcImportConfiguration>().Get().AsList());

            ObservableCollection<IfcImportConfigurationViewModel> list = new ObservableCollection<IfcImportConfigurationViewModel>();

            foreach (TdbIfcImportConfiguration importConfiguration in importConfigurationList)
            {
                list.Add(new IfcImportConfigurationViewModel(importConfiguration, this.user, this.itemPropertyMapperFactory,
                    this.definitionBuilder, this.searchFactory, this.importConfigurationPersister, this.componentConfigurationPersister, this.attributeConfigurationPersister));
            }

            // The list is ordered by DomainAndName once; configurations added later are appended
            // at the end without re-sorting.
            return new ObservableCollection<IfcImportConfigurationViewModel>(list.OrderBy(c => c.DomainAndName));
        }

        private void OnComponentConfigurationViewModelsChanged()
        {
            // Sorts the WPF default view of the current component collection by IfcClassesJoined,
            // so bound lists show the components sorted while the collection itself keeps
            // insertion order.
            CollectionViewSource.GetDefaultView(this.ComponentConfigurationViewModels).SortDescriptions.Add(new SortDescription("IfcClassesJoined", ListSortDirection.Ascending));
        }

        private void AddImportConfiguration(object param)
        {
            // A new configuration starts with a placeholder name and domain, an empty component
            // list and IsNew set. It is saved through its view model before it is listed and
            // selected.
            TdbIfcImportConfiguration tdbIfcImportConfiguration = new TdbIfcImportConfiguration
            {
                Name = "(NEW NAME)",
                Domain = "(NEW DOMAIN)",
                TdbIfcImportComponentConfigurations = new List<TdbIfcImportComponentConfiguration>(),
                IsNew = true
            };

            IfcImportConfigurationViewModel viewModel = new IfcImportConfigurationViewModel(tdbIfcImportConfiguration,
                this.user, this.itemPropertyMapperFactory, this.definitionBuilder, this.searchFactory, this.importConfigurationPersister, this.componentConfigurationPersister, this.attributeConfigurationPersister);
            viewModel.Save();
            this.importConfigurationViewModels.Add(viewModel);
            this.SelectedImportConfigurationViewModel = viewModel;
            this.Notify("ComponentConfigurationViewModels");
            this.TextBoxImportConfigurationNameHasFocus = true;
            this.Notify("TextBoxImportConfigurationNameHasFocus");
            this.IsDirty = true;
        }

        private void AddComponentConfiguration(object param)
        {
            // Requires a selected import configuration, as CanAddComponentConfiguration checks.
            // The new component points to that configuration's entity and starts with an empty
            // IfcClasses string and no attributes.
            TdbIfcImportComponentConfiguration importConfiguration =
                new TdbIfcImportComponentConfiguration
                {
                    Configuration = this.SelectedImportConfigurationViewModel.TdbIfcImportConfiguration,
                    IfcClasses = string.Empty,
                    ComponentAttributeConfigurations =
                        new List<TdbIfcImportComponentAttributeConfiguration>()
                };

            IfcImportComponentConfigurationViewModel viewModel =
                new IfcImportComponentConfigurationViewModel(importConfiguration, this.user, this.itemPropertyMapperFactory, this.definitionBuilder, this.searchFactory, this.componentConfigurationPersister, this.attributeConfigurationPersister);
            // The order matters. The component is added and selected first because AddIfcClassName
            // works on selectedComponentConfigurationViewModel. Save then runs while IfcClasses is
            // still empty, and the class name is added afterwards.
            this.ComponentConfigurationViewModels.Add(viewModel);
            this.SelectedComponentConfigurationViewModel = viewModel;
            this.SelectedComponentConfigurationViewModel.Save();
            this.AddIfcClassName(null);
            // The sort is reapplied here because the constructor's handler may be attached to a
            // different collection than the current one.
            this.OnComponentConfigurationViewModelsChanged();
            this.IsDirty = true;
        }

        private void AddIfcClassName(object newIfcClassName)
        {
            // The argument is ignored. A component must be selected; the added name is the first
            // class name not yet used by any component of the current import configuration.
            this.selectedComponentConfigurationViewModel.AddIfcClasseToList(this.GetUnusedIfcClassName());
            // Selects the first entry of the list, which is not necessarily the name just added.
            this.SelectedIfcClassNameViewModel = this.selectedComponentConfigurationViewModel.IfcClassesList.FirstOrDefault();
            this.Notify("IsIfcClassNamesEnabled");
            this.IsDirty = true;
        }

        private string GetUnusedIfcClassName()
        {
            // Used as a set of class names already taken by components in the current collection.
            // The ContainsKey check keeps a name used by several components from throwing on Add.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            foreach (IfcImportComponentConfigurationViewModel viewModel in this.ComponentConfigurationViewModels)
            {
                foreach (string ifcClassName in viewModel.IfcClassesList.Select(x => x.SelectedIfcClassName))
                {
                    if (!dictionary.ContainsKey(ifcClassName))
                    {
                        dictionary.Add(ifcClassName, ifcClassName);
                    }
                }
            }

            // Returns the first name in the sorted candidate list that is not taken. Example: with
            // candidates [A, B, C] and A and B taken, C is returned; with all three taken, the
            // fallback below returns A, so a name can then be used twice.
            foreach (string ifcClassName in this.IfcClassNames)
            {
                if (!dictionary.ContainsKey(ifcClassName))
                {
                    return ifcClassName;
                }
            }

            // If IfcClassNames is empty, this index throws ArgumentOutOfRangeException.
            return this.IfcClassNames[0];
        }

        private void AddInstanceAttribute(object param)
        {
            // The new attribute links to the selected component's entity, starts with a
            // placeholder attribute name and stores the enum's display name as its Type string.
            TdbIfcImportComponentAttributeConfiguration tdbIfcImportInstanceConfiguration =
                new TdbIfcImportComponentAttributeConfiguration
                {
                    ComponentConfiguration = this.selectedComponentConfigurationViewModel.IfcImportConfiguration,
                    IfcAttribute = "IfcAttributeName",
                    Type = ConfigurationAttributeType.Instance.GetEnumDisplayAttributeName()
                };

            IfcImportComponentAttributeConfigurationViewModel viewModel =
                new IfcImportComponentAttributeConfigurationViewModel(tdbIfcImportInstanceConfiguration, this.user, this.itemPropertyMapperFactory, this.definitionBuilder, this.searchFactory, this.attributeConfigurationPersister);
            this.selectedComponentConfigurationViewModel.AddInstanceAttributeViewModel(viewModel);
            this.SelectedInstanceAttributeViewModel = viewModel;
            this.RemoveInstanceAttributeCommand.RaiseCanExecuteChanged();
            this.IsDirty = true;
        }

        private void AddTypeAttribute(object param)
        {
            // Same as AddInstanceAttribute, except that Type is the display name of
            // ConfigurationAttributeType.Type and the view model is added to the type attribute
            // list.
            TdbIfcImportComponentAttributeConfiguration tdbIfcImportTypePropertySet =
                new TdbIfcImportComponentAttributeConfiguration
                {
                    ComponentConfiguration = this.selectedComponentConfigurationViewModel.IfcImportConfiguration,
                    IfcAttribute = "IfcAttributeName",
                    Type = ConfigurationAttributeType.Type.GetEnumDisplayAttributeName()
                };

            IfcImportComponentAttributeConfigurationViewModel viewModel =
                new IfcImportComponentAttributeConfigurationViewModel(tdbIfcImportTypePropertySet, this.user, this.itemPropertyMapperFactory, this.definitionBuilder, this.searchFactory, this.attributeConfigurationPersister);
            this.selectedComponentConfigurationViewModel.AddTypeAttributeViewModel(viewModel);
            this.SelectedTypeAttributeViewModel = viewModel;
            this.RemoveTypeAttributeCommand.RaiseCanExecuteChanged();
            this.IsDirty = true;
        }

        private bool CanAddComponentConfiguration(object param)
        {
            // These predicates only read the current selections; the selection setters raise
            // CanExecuteChanged so that they are re-queried after each change.
            return this.selectedImportConfigurationViewModel != null;
        }

        private bool CanAddIfcClass(object param)
        {
            return this.selectedImportConfigurationViewModel != null && this.selectedComponentConfigurationViewModel != null;
        }

        private bool CanAddInstanceAttribute(object param)
        {
            return this.selectedImportConfigurationViewModel != null && this.selectedComponentConfigurationViewModel != null;
        }

        private bool CanAddTypeAttribute(object param)
        {
            return this.selectedImportConfigurationViewModel != null && this.selectedComponentConfigurationViewModel != null;
        }

        private bool CanRemoveComponentConfiguration(object param)
        {
            return this.selectedImportConfigurationViewModel != null && this.selectedComponentConfigurationViewModel != null;
        }

        private bool CanRemoveIfcClass(object param)
        {
            // Removing a class checks only the component and class selections, not the import
            // configuration.
            return this.selectedComponentConfigurationViewModel != null && this.selectedIfcClassNameViewModel != null;
        }

        private bool CanRemoveImportConfiguration(object param)
        {
            return this.selectedImportConfigurationViewModel != null;
        }

        private bool CanRemoveInstanceAttribute(object param)
        {
            return this.selectedImportConfigurationViewModel != null &&
                   this.selectedComponentConfigurationViewModel != null &&
                   this.SelectedInstanceAttributeViewModel != null;
        }

        private bool CanRemoveTypeAttribute(object param)
        {
            return this.selectedImportConfigurationViewModel != null &&
                   this.selectedComponentConfigurationViewModel != null &&
                   this.SelectedTypeAttributeViewModel != null;
        }

        private void Close(object param)
        {
            // The command parameter is ignored.
            base.Close();
        }

        private void RemoveComponentConfiguration(object param)
        {
            // Deletes through the view model before removing it from the list. The next selection
            // is the remaining component that comes first by IfcClassesJoined, the same order the
            // sorted view shows, or null when none remain.
            this.selectedComponentConfigurationViewModel.Delete();

            this.ComponentConfigurationViewModels.Remove(this.selectedComponentConfigurationViewModel);
            this.SelectedComponentConfigurationViewModel = this.ComponentConfigurationViewModels.OrderBy(x => x.IfcClassesJoined).FirstOrDefault();

            this.IsDirty = true;
        }

        private void RemoveIfcClass(object param)
        {
            this.selectedComponentConfigurationViewModel.RemoveIfcClasseFromList(this.SelectedIfcClassNameViewModel);
            // Selects the first remaining class, or null when the list becomes empty.
            this.SelectedIfcClassNameViewModel = this.selectedComponentConfigurationViewModel.IfcClassesList.FirstOrDefault();
            // Raises a change for the unchanged component selection so that bindings reaching
            // through it read its updated values.
            this.Notify("SelectedComponentConfigurationViewModel");
            this.IsDirty = true;
        }

        private void RemoveImportConfiguration(object param)
        {
            // Besides the can-execute check, the method guards itself against an empty list and a
            // missing selection. It then asks for confirmation in a localized Yes/No message box,
            // and No cancels without any change.
            if (this.importConfigurationViewModels.Count == 0)
            {
                return;
            }

            if (this.selectedImportConfigurationViewModel == null)
            {
                return;
            }

            if (System.Windows.MessageBox.Show(Languages.Language.GetLang("LANG_CONFIRM_DELETE_IMPORT_CONFIGURATION"), string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
            {
                return;
            }

            // The configuration is deleted through its view model before it is removed from the
            // list.
            this.selectedImportConfigurationViewModel.Delete();
            this.importConfigurationViewModels.Remove(this.selectedImportConfigurationViewModel);

            // When the last configuration is removed the selection is cleared.
            if (this.importConfigurationViewModels.Count > 0)
            {
                // Index 0 is the first entry in the list's current order, which is not necessarily
                // the first by DomainAndName once configurations have been added.
                this.SelectedImportConfigurationViewModel = this.importConfigurationViewModels[0];
            }
            else
            {
                this.SelectedImportConfigurationViewModel = null;
            }

            this.Notify("ComponentConfigurationViewModels");
            this.IsDirty = true;
        }

        private void RemoveInstanceAttribute(object param)
        {
            if (this.selectedInstanceAttributeViewModel == null)
            {
                return;
            }

            this.selectedComponentConfigurationViewModel.RemoveInstanceAttributeViewModel(this.selectedInstanceAttributeViewModel);
            // Selects the first remaining instance attribute, or null; the type attribute
            // selection is left as it is.
            this.SelectedInstanceAttributeViewModel = this.selectedComponentConfigurationViewModel.InstanceAttributeViewModels.FirstOrDefault();
            this.IsDirty = true;
        }

        private void RemoveTypeAttribute(object param)
        {
            if (this.selectedTypeAttributeViewModel == null)
            {
                return;
            }

            this.selectedComponentConfigurationViewModel.RemoveTypeAttributeViewModel(this.selectedTypeAttributeViewModel);
            // Selects the first remaining type attribute, or null; the instance attribute
            // selection is left as it is.
            this.SelectedTypeAttributeViewModel = this.selectedComponentConfigurationViewModel.TypeAttributeViewModels.FirstOrDefault();
            this.IsDirty = true;
        }
    }
}
