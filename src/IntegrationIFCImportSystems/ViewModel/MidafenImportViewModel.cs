using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Domain;
using Domain.Services;
using Domain.Services.Systems;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Ifc.Base;
using Ifc.Base.IfcClasses;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Integration.IFCImport.Systems.Command;
using Integration.IFCImport.Systems.DialogService;
using Integration.IFCImport.Systems.ImportConfiguration;
using Integration.IFCImport.Systems.Model;
using Integration.IFCImport.Systems.View;
using Languages;

namespace Integration.IFCImport.Systems.ViewModel
{
    /// <summary>
    /// The systems import dialog: the user picks an import configuration, the model's systems and
    /// the elements in no system are built into the preview with it, and the import command
    /// writes the included systems and components.
    /// </summary>
    public class MidafenImportViewModel : Frontend.WPF.ViewModels.ViewModel
    {
        private readonly IUserPermission forUser;
        private readonly Func<IIfcObjectStore> storeFactory;
        private readonly Func<SystemAndComponentBuilder> builderFactory;
        private readonly IImportSystemsManager systemsManager;
        private readonly IClassificationSelector systemClassificationSelector;
        private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
        private readonly IIfcErrorDialogService errorDialogService;
        private readonly TdbImportConfigurationBuilder configurationBuilder;
        private readonly IDbItemPersisterFactory persisterFactory;
        private IIfcObjectStore objectStore;
        private IList<TdbImportConfiguration> configurations;
        private SystemAndComponentBuilder builder;
        private TdbImportConfiguration selectedConfiguration;

        public MidafenImportViewModel(
            IUserPermission forUser,
            ISqlExecuter writeExecuter,
            Func<IIfcObjectStore> store,
            Func<SystemAndComponentBuilder> builderFactory,
            ClassificationType systemClassificationType,
            ClassificationType itemClassificationType,
            ImportSystemsManager systemsManager,
            IClassificationEntryCacheManager systemClassificationCache,
            IClassificationSelector systemClassificationSelector,
            Mediator scope,
            IItemPropertyMapper<Article> articlePropertyMapper,
            IFrontendExternalDataSourceRegistry dataSourceRegistry,
            IDbItemBuilder<ImportConfiguration.Domain.TdbIfcImportConfiguration> configurationBuilder,
            IIfcErrorDialogService errorDialogService,
            IDbItemPersisterFactory persisterFactory)
        {
            this.forUser = forUser;
            this.storeFactory = store;
            this.builderFactory = builderFactory;
            this.systemsManager = systemsManager;
            this.systemClassificationSelector = systemClassificationSelector;
            this.dataSourceRegistry = dataSourceRegistry;
            this.errorDialogService = errorDialogService;
            this.configurationBuilder = new TdbImportConfigurationBuilder(configurationBuilder, persisterFactory);
            this.persisterFactory = persisterFactory;

            // Every write of the import goes through the write executer, so one transaction on it
            // holds the systems, occurrences, articles, article levels and GUIDs.
            var articlePersister = new ImportArticlePersister(itemClassificationType, systemClassificationType, articlePropertyMapper,
                persisterFactory.Get<Article>(), new DbItemBuilder<ArticleLevel>(DbItemMapperManager.GetInstance<ArticleLevel>(), writeExecuter),
                persisterFactory.Get<ArticleLevel>());
            // The occurrence and article readers ask for no project.
            var componentPersister = new ImportComponentPersister(new CreateOccurrenceService(persisterFactory.Get<Occurrence>()),
                new OccurrenceIfcGuidPersister(writeExecuter), articlePersister, new PrimarySystemService(writeExecuter),
                persisterFactory.Get<Occurrence>(), persisterFactory.Get<Article>(), systemClassificationCache,
                ItemPropertyMapperFactory.CreateNew(), new DbItemBuilderFactory(() => writeExecuter, () => null, DbItemMapperFactory.Instance), writeExecuter);

            this.Preview = new SystemsPreviewViewModel(systemsManager, systemClassificationSelector, forUser);
            this.Preview.ListOfComponentsNeedsToBeUpdated += component => component.ImportSystem.UpdateListOfComponents(component, this.builder);

            this.ImportCommand = new ImportSystemsCommand(this, this.Preview.GetSystems(), writeExecuter, systemsManager, componentPersister, scope, this.CanImport);
            this.SelectConfigurationCommand = new DelegateCommand(this.SelectConfiguration);
            this.CloseCommand = new DelegateCommand(this.CloseWindow);
        }

        /// <summary>
        /// The model of the connected IFC source, opened on first use.
        /// </summary>
        public IIfcObjectStore ObjectStore => this.objectStore ?? (this.objectStore = this.storeFactory());

        public IList<TdbImportConfiguration> Configurations => this.configurations ?? (this.configurations = this.configurationBuilder.GetAllItems());

        public TdbImportConfiguration SelectedConfiguration
        {
            get => this.selectedConfiguration;
            private set
            {
                this.selectedConfiguration = value;
                this.Notify("SelectedConfiguration");
            }
        }

        public SystemsPreviewViewModel Preview { get; }

        public ImportSystemsCommand ImportCommand { get; }

        public DelegateCommand SelectConfigurationCommand { get; }

        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Rebuilds the preview from the model with the chosen configuration: one row for each
        /// system of the model, and one for the elements that no system groups. Components that
        /// an earlier import stored are then moved to the systems they belong to.
        /// </summary>
        public void HandleImportConfigurationSelected(TdbImportConfiguration configuration)
        {
            this.SelectedConfiguration = configuration;
            this.builder = this.builderFactory();
            this.Preview.ClearImportSystems();

            var grouped = new HashSet<string>(StringComparer.Ordinal);
            foreach (var ifcSystem in this.ObjectStore.GetAllWithSubtypes<IfcSystem>())
            {
                var system = new SystemViewModel(ifcSystem, configuration, this.builder, this.Preview, this.systemsManager, this.systemClassificationSelector, this.forUser);
                foreach (var instance in system.ImportComponents.SelectMany(c => c.ImportInstances))
                {
                    grouped.Add(instance.Instance.GlobalId);
                }

                this.AddSystem(system);
            }

            var ungrouped = this.ObjectStore.GetAllWithSubtypes<IfcElement>().Where(e => !grouped.Contains(e.GlobalId)).ToList();
            if (ungrouped.Count > 0)
            {
                var noSystem = new SystemViewModel(configuration, new List<ComponentViewModel>(), this.Preview, this.systemsManager, this.systemClassificationSelector, this.forUser)
                {
                    Name = "No system"
                };
                foreach (var component in this.builder.BuildComponentsFromIfcObjects(ungrouped, configuration, noSystem, null))
                {
                    noSystem.ImportComponents.Add(component);
                }

                this.AddSystem(noSystem);
            }

            this.builder.ValidateAndAddExistingSystems(this.Preview, Dispatcher.CurrentDispatcher);
            this.ImportCommand.RaiseCanExecuteChanged();

            var warnings = this.builder.ClassificationWarnings;
            if (!string.IsNullOrEmpty(warnings))
            {
                this.errorDialogService.ShowIfcImportMissingAttributesInConfigurationDialog(Language.GetLang("LANG_IFC_IMPORT_MISSING_ATTRIBUTES_IN_CONFIGURATION"), warnings);
            }
        }

        /// <summary>
        /// Opens the configuration editor on the given configuration. The editor saves each change
        /// at once; when it changed anything the configurations are read again on next use.
        /// </summary>
        public void EditConfigurations(TdbImportConfiguration current)
        {
            var container = Frontend.Infrastructure.DI.Container.Instance;
            // No search factory or search column definition builder is made anywhere; the editor
            // only hands them on to its rows.
            var viewModel = new IfcImportEditConfigurationViewModel(container.Get<IUser>(), container.Get<IItemPropertyMapperFactory>(),
                container.Get<IDbItemBuilderFactory>(), null, this.persisterFactory.Get<Domain.Ifc.TdbIfcImportConfiguration>(),
                this.persisterFactory.Get<Domain.Ifc.TdbIfcImportComponentConfiguration>(),
                this.persisterFactory.Get<Domain.Ifc.TdbIfcImportComponentAttributeConfiguration>(), null, current);
            var view = new IfcImportEditConfigurationView { DataContext = viewModel };
            viewModel.LegacyAddCloseHandler(view.Close);
            view.ShowDialog();

            if (viewModel.IsDirty)
            {
                this.configurations = null;
            }
        }

        public void CloseWindow()
        {
            this.Close();
        }

        private void AddSystem(SystemViewModel system)
        {
            // A system starts included when one of its components is; its components keep their
            // own inclusion.
            if (system.ImportComponents.Any(c => c.IsIncluded))
            {
                system.SetIncluded();
            }

            this.Preview.AddSystem(system);
        }

        private bool CanImport(object parameter)
        {
            return this.SelectedConfiguration != null
                   && this.dataSourceRegistry.IsConnected
                   && this.Preview.GetSystems().Any(s => s.IsIncluded && s.Classification != null);
        }

        private void SelectConfiguration()
        {
            var viewModel = new SelectImportConfigurationViewModel(this, this.SelectedConfiguration);
            var view = new SelectImportConfigurationView { DataContext = viewModel };
            viewModel.LegacyAddCloseHandler(view.Close);
            view.ShowDialog();
        }
    }
}
