/*
 * View model for one system row in an import preview tree. The row is built either from an IFC
 * system, whose grouped elements the builder turns into component rows, or from a ready-made list
 * of components. It can be linked to an existing target system through TdbSystem and given a
 * classification. Setting TdbSystem or Classification sends refreshes to its components and to
 * sibling rows reached through previewVM. Sibling rows need this because each row's list of
 * existing systems leaves out those already chosen elsewhere. Import creates the system if none is
 * linked, saves it, then imports the chosen components; SetImportStatus afterwards settles the
 * outcome.
 */
namespace Integration.IFCImport.Systems.ViewModel
{
    using Desktop.Common;
    using Domain;
    using Frontend.Controls.WPF.ContextMenu;
    using Frontend.Controls.WPF.Progress;
    using Frontend.WPF.Icons;
    using IFCImport.Systems.DialogService;
    using IFCImport.Systems.ImportConfiguration;
    using IFCImport.Systems.Model;
    using global::Ifc.Base.IfcClasses;
    using Infrastructure.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    public class SystemViewModel : PreviewElementViewModel
    {
        private readonly TdbImportConfiguration configuration;

        /// <summary>
        /// Gives access to the sibling system rows, so links and existing-system lists can be kept
        /// consistent across rows.
        /// </summary>
        private readonly SystemsPreviewViewModel previewVM;

        private readonly ObservableCollection<ComponentViewModel> importComponents;

        private IImportSystem tdbSystem;

        private bool isIncluded;

        private bool isExpanded;

        private bool isImportedInCurrentTransaction;

        private readonly object lockObject = new object();

        /// <summary>
        /// Backing field for Classification. The TdbSystem setter and Import write it directly,
        /// which skips the suggestion-list update in the Classification setter.
        /// </summary>
        private IImportSystemClassification classification = null;

        /// <summary>
        /// Filled only by the ExistingSystems getter. CanChooseExisting stays false until the view
        /// has read ExistingSystems at least once.
        /// </summary>
        private List<IImportSystem> existing = null;
        private readonly IImportSystemsManager systemManager;
        private readonly IClassificationSelector systemClassificationSelector;
        private readonly IUserPermission forUser;
        /// <summary>
        /// Set once the user picks a classification by hand. After that, State reports green
        /// whatever the number of suggestions.
        /// </summary>
        private bool manualSelectedClassification;

        /// <summary>
        /// Builds a row from components that already exist. IfcSystem stays null, so Import will
        /// not stamp a GUID on the saved system.
        /// </summary>
        public SystemViewModel(
            TdbImportConfiguration configuration,
            IEnumerable<ComponentViewModel> components,
            SystemsPreviewViewModel previewVM,
            IImportSystemsManager systemsManager,
            IClassificationSelector systemClassificationSelector,
            IUserPermission forUser)
            : this(configuration, previewVM, systemsManager, systemClassificationSelector, forUser)
        {
            this.importComponents = new ObservableCollection<ComponentViewModel>();
            this.importComponents.AddRangeUnique(components);
            // Lets WPF bindings accept changes to the collection from other threads, as long as
            // those threads lock lockObject.
            BindingOperations.EnableCollectionSynchronization(this.ImportComponents, this.lockObject);

            // Must run after the components are added, because the base flag depends on how many
            // components are multi-system members.
            this.UpdateBaseComponentStatusSuggestion();
        }

        public SystemViewModel(
            IfcSystem ifcSystem,
            TdbImportConfiguration configuration,
            SystemAndComponentBuilder builder,
            SystemsPreviewViewModel previewVM,
            IImportSystemsManager systemsManager,
            IClassificationSelector systemClassificationSelector,
            IUserPermission forUser)
            : this(configuration, previewVM, systemsManager, systemClassificationSelector, forUser)
        {
            this.IfcSystem = ifcSystem;
            this.Name = ifcSystem.Name;

            IEnumerable<IfcObject> objectsWhichMayToComponents;
            // IsGroupedBy is null when the IFC system has no grouping relations; an empty list is
            // then passed to the builder.
            if (this.IfcSystem.IsGroupedBy != null)
            {
                // Flattens the related objects of every grouping relation and keeps only
                // IfcElement instances as candidates for components.
                objectsWhichMayToComponents = this.IfcSystem.IsGroupedBy
                    .SelectMany(x => x.RelatedObjects)
                    .OfType<IfcElement>();
            }
            else
            {
                objectsWhichMayToComponents = new List<IfcObject>();
            }

            var components = builder.BuildComponentsFromIfcObjects(objectsWhichMayToComponents, this.configuration, this, null);
            this.importComponents = new ObservableCollection<ComponentViewModel>();
            this.importComponents.AddRangeUnique(components);
            BindingOperations.EnableCollectionSynchronization(this.ImportComponents, this.lockObject);

            // The first suggestion becomes the default. It goes through the Classification setter,
            // so ExistingSystems is re-notified, but it is not added again because it is already
            // in the list.
            this.ClassificationSuggestion =
                new ObservableCollection<IImportSystemClassification>(builder.GetSystemClassificationSuggestionsFromComponents(components));
            if (this.ClassificationSuggestion.Count > 0)
            {
                this.Classification = this.ClassificationSuggestion[0];
            }

            // A matched system is linked through the setter. That replaces the classification with
            // the system's own and renames the row to "number - name".
            var existingSys = builder.GetExistingMatchedSystem(ifcSystem);
            this.IsNotAlreadyImported = existingSys == null;
            this.TdbSystem = existingSys;

            this.UpdateBaseComponentStatusSuggestion();
        }

        private SystemViewModel(
            TdbImportConfiguration configuration,
            SystemsPreviewViewModel previewVM,
            IImportSystemsManager systemsManager,
            IClassificationSelector systemClassificationSelector,
            IUserPermission forUser)
        {
            this.configuration = configuration;
            this.previewVM = previewVM;
            // Default for both public constructors; only the IFC constructor may set it to false.
            this.IsNotAlreadyImported = true;
            // Created here so the Classification setter's Contains check always has a list.
            this.ClassificationSuggestion = new ObservableCollection<IImportSystemClassification>();
            this.systemManager = systemsManager;
            this.systemClassificationSelector = systemClassificationSelector;
            this.forUser = forUser;
        }

        public TdbImportConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
        }

        public ObservableCollection<IExistingComponent> ExistingComponents
        {
            get;
            private set;
        }

        public override int ImportElementCount
        {
            get { return this.ImportComponents.Count; }
        }

        public override HorizontalAlignment IconHorizontalAlignment
        {
            get { return HorizontalAlignment.Left; }
        }

        public IImportSystem TdbSystem
        {
            get
            {
                return this.tdbSystem;
            }

            set
            {
                this.tdbSystem = value;
                // A null value clears the link but leaves the classification field unchanged.
                // Siblings with that old classification are therefore still refreshed below, and
                // the freed system becomes available to them again.
                this.IsExisting = this.tdbSystem != null;

                if (this.tdbSystem != null)
                {
                    this.classification = this.tdbSystem.Classification;
                    this.Name = $"{this.tdbSystem.Number} - {this.tdbSystem.Name}";
                    // Loads the components the linked system already has, so each component row
                    // can compare itself against them.
                    this.ExistingComponents = new ObservableCollection<IExistingComponent>(this.systemManager.GetComponentsForSystem(this.tdbSystem, this.Configuration));
                }
                else
                {
                    this.ExistingComponents = null;
                }

                foreach (var component in this.ImportComponents)
                {
                    component.RefreshExisting();
                }

                if (this.classification != null)
                {
                    // Siblings with the same classification Id re-query ExistingSystems, because
                    // this row's choice adds or removes a candidate from their lists.
                    foreach (var system in this.previewVM.GetSystems().Where(s => s != this && s.Classification != null && s.Classification.Id == this.classification.Id))
                    {
                        system.RefreshExisting();
                    }
                }

                this.Notify("Classification");
                this.Notify("Name");

                this.Notify("IsExisting");
                this.Notify("IsNew");
            }
        }

        public IfcSystem IfcSystem
        {
            get;
            private set;
        }

        public IImportSystemClassification Classification
        {
            get
            {
                return this.classification;
            }

            set
            {
                this.classification = value;
                // Keeps the current classification in the suggestion list so the selector can show
                // it, even when it came from outside the suggestions.
                if (!this.ClassificationSuggestion.Contains(value))
                {
                    this.ClassificationSuggestion.Add(value);
                    this.Notify("ClassificationSuggestion");
                }

                // ExistingSystems depends on the classification, so the view must fetch it again.
                this.Notify("ExistingSystems");
                this.Notify("Classification");
            }
        }

        public ObservableCollection<IImportSystemClassification> ClassificationSuggestion
        {
            get;
            private set;
        }

        public override string Label
        {
            get
            {
                // For example, Name "42 - Heating" linked to system number 42 gives "42 - Heating"
                // followed by a bracketed tag with 42.
                string lbl = this.Name;
                if (this.TdbSystem != null)
                {
                    lbl += string.Format(" [MIDAFEN: {0}]", this.TdbSystem.Number);
                }

                return lbl;
            }
        }

        public override bool IsEnabled
        {
            get
            {
                return this.IsIncluded;
            }
        }

        public override bool IsIncluded
        {
            get
            {
                return this.isIncluded;
            }

            set
            {
                this.isIncluded = value;

                // Including a system includes only the components whose CanInclude is true;
                // excluding it clears every component.
                foreach (var component in this.ImportComponents)
                {
                    component.IsIncluded = (value && component.CanInclude);
                }

                this.Notify("IsIncluded");
                this.Notify("IsEnabled");
                this.Notify("IsNotIncluded");
                // CanChooseExisting depends on IsIncluded, so it has to be re-notified here.
                this.Notify("CanChooseExisting");
            }
        }

        public ObservableCollection<ComponentViewModel> ImportComponents
        {
            get
            {
                return this.importComponents;
            }
        }

        public override string Name
        {
            get;
            set;
        }

        public override int Level
        {
            get { return 1; }
        }

        public override ImageSource Icon
        {
            get { return IconManager.GetSystemImage("SystemColor", ""); }
        }

        public SolidColorBrush State
        {
            get
            {
                // White means already imported. Red means no suggestion. Green means a single
                // suggestion or a manual pick. Orange means several suggestions with the first one
                // taken automatically.
                if (this.IsAlreadyImported)
                {
                    return Brushes.White;
                }

                if (this.ClassificationSuggestion.Count == 0)
                {
                    return Brushes.Red;
                }

                if (this.ClassificationSuggestion.Count == 1 || this.manualSelectedClassification)
                {
                    return Brushes.Green;
                }

                return Brushes.Orange;
            }
        }

        public override ObservableCollection<ContextMenuItemViewModel> ContextMenuItems
        {
            get
            {
                // A new empty collection on each read, so the row shows no context-menu entries.
                return new ObservableCollection<ContextMenuItemViewModel>();
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                this.isExpanded = value;
                this.Notify("IsExpanded");
            }
        }

        public override bool CanChooseExisting =>
            this.IsIncluded && this.IsNotAlreadyImported && this.Classification != null && this.existing != null && this.existing.Count > 0;

        public CompositeCollection ExistingSystems
        {
            get
            {
                // The cache is rebuilt on every read, so each refresh reflects the current choices
                // of the sibling rows.
                this.existing = new List<IImportSystem>();

                if (this.Classification != null && this.IsNotAlreadyImported)
                {
                    // Only systems of the current classification that the current user may edit
                    // are offered.
                    var allExisting = this.systemManager.GetSystemsByClassification(this.classification).Where(sys => sys.IsEditable(this.forUser)).ToList();
                    if (allExisting.Count > 0)
                    {
                        // Leaves out systems linked by other rows, so one target system is not
                        // offered twice. For example, if the candidates are A, B and C and another
                        // row holds B, the list is A and C.
                        var choosenSystems = this.previewVM.GetSystems().Where(vm => vm != this && vm.TdbSystem != null).Select(s => s.TdbSystem.Id).ToList();
                        this.existing.AddRange(allExisting.Where(s => !choosenSystems.Contains(s.Id)));
                        
                        this.Notify("CanChooseExisting");
                        // An empty string is placed ahead of the candidate systems as the first
                        // item of the list.
                        return new CompositeCollection()
                        {
                            string.Empty,
                            new CollectionContainer() { Collection = this.existing }
                        };
                    }
                }

                // Null when there is no classification, when the row is already imported, or when
                // no editable system is left.
                this.Notify("CanChooseExisting");
                return null;
            }
        }

        public void RefreshExisting()
        {
            // Raising the change makes the bindings read the ExistingSystems getter again, which
            // rebuilds the list.
            this.Notify("ExistingSystems");
        }

        public override void ChooseClassification(object param)
        {
            // If the dialog is cancelled, the classification and State stay as they were.
            var importSysClassResultSet = this.systemClassificationSelector.SelectClassification();
            if (importSysClassResultSet.UserClickedOk)
            {
                this.Classification = new ImportSystemClassification(importSysClassResultSet.SelectedEntity);
                
                this.manualSelectedClassification = true;
                this.Notify("State");
            }
        }

        /// <summary>
        /// Rebuilds every component row that shares the changed component's import configuration,
        /// merging their IFC instances into one new set of rows.
        /// </summary>
        public void UpdateListOfComponents(ComponentViewModel currentComponentVM, SystemAndComponentBuilder builder)
        {
            // Components that do not belong to this system are ignored.
            if (this.importComponents.IndexOf(currentComponentVM) < 0)
            {
                return;
            }

            var componentConfig = currentComponentVM.ImportConfiguration;
            var parent = currentComponentVM.ImportSystem;

            var associatedVms = this.importComponents.ToList().FindAll(c => c.ImportConfiguration == componentConfig);
            var ifcObjects = new ObservableCollection<global::Ifc.Base.IfcClasses.IfcObject>();
            foreach (var vm in associatedVms)
            {
                foreach (var inst in vm.ImportInstances)
                {
                    ifcObjects.Add(inst.Instance);
                }
            }

            // The old rows are removed before the rebuild so the same instances do not appear
            // twice.
            foreach (var vm in associatedVms)
            {
                this.importComponents.Remove(vm);
            }

            // The rows are built with the changed component's own system and its configuration as
            // parent.
            var newVms = builder.BuildComponentsFromIfcObjects(ifcObjects, parent.Configuration, parent, null);

            foreach (var vm in newVms)
            {
                this.importComponents.Add(vm);
            }

            // The multi-member count may have changed, so the base component is chosen again.
            this.UpdateBaseComponentStatusSuggestion();
        }

        public bool Import(MidafenImportLogger logger, IImportSystemPersister persister, IImportComponentPersister componentPersister)
        {
            // The new system is written to the field, not through the setter, so no sibling
            // refresh or notification happens.
            if (this.TdbSystem == null)
            {
                this.tdbSystem = persister.CreateNewSystem(this.Name, this.Classification);
                logger.NoSystemsImported++;
            }

            if (this.IfcSystem != null)
            {
                // Only rows built from IFC carry a GlobalId to stamp on the system.
                this.tdbSystem.SetGuid(this.IfcSystem.GlobalId);
            }

            bool success = persister.Save(this.TdbSystem);

            // Marks the row so a later SetImportStatus call knows it took part in this import.
            this.isImportedInCurrentTransaction = true;

            // Only included components that have a selected article are imported.
            foreach (var component in this.ImportComponents.Where(c => c.IsIncluded && c.SelectedArticle != null))
            {
                LegacyProgressDialog.Current.Report(component.Name);

                // After the first failure, the remaining components are still reported to the
                // progress dialog but their Import is short-circuited.
                success = success && component.Import(logger, componentPersister, persister);
            }

            return success;
        }

        internal void UpdateBaseComponentStatusSuggestion()
        {
            var multipleSystemMemberComps = this.ImportComponents.Where(i => i.IsMultipleSystemMember).ToList();
            foreach (var comp in multipleSystemMemberComps)
            {
                // A component is base only when it is the single multi-system member. With two
                // such members, both are set to false.
                comp.IsBaseComponent = multipleSystemMemberComps.Count == 1;
            }
        }

        internal void SetIncluded()
        {
            // Sets the field without cascading to components and without notifying IsEnabled or
            // CanChooseExisting.
            this.isIncluded = true;
            this.Notify("IsIncluded");
            this.Notify("IsNotIncluded");
        }

        internal void SetImportStatus(bool success)
        {
            // Acts once per Import call, because the flag is cleared straight away.
            if (this.isImportedInCurrentTransaction)
            {
                this.isImportedInCurrentTransaction = false;

                if (!success)
                {
                    // On failure the link is cleared through the setter, even for a system that
                    // was linked before the import, and siblings are refreshed.
                    this.TdbSystem = null;
                }

                // Only included components that have a classification get the outcome.
                foreach (var component in this.ImportComponents.Where(c => c.IsIncluded && c.Classification != null))
                {
                    component.SetImportStatus(success);
                }
            }
        }
    }
}
