/*
 * Base view model for a pane that lists occurrence comparison rows against an external data
 * source. The constructor wires four things to the same `LoadData` path: registry connection
 * changes, the view's double-click and selection events, and a rebuild command. The initial data
 * load also ends in `LoadData`. When connected, `LoadData` asks the subclass to refresh through
 * `FireLinkedItemSelectionChanged`; when not, it clears the rows and shows a connect message.
 * Selection changes publish the selected rows' external instances and match results into the
 * mediator scope, and double-click highlights those match results. Subclasses supply the columns
 * and the refresh.
 */
using Desktop.Common.MainViews;
using Desktop.Common.Occurrences.ExternalComparison.Rows;
using Desktop.Common.Occurrences.ExternalComparison.Rows.RowImplementations;
using Desktop.Common.PaneTitles;
using Desktop.Common.Panes;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.AddRemoveColumns;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.MultiThreading;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Infrastructure.Extensions;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.Model;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    public abstract class OccurrenceMatchListPaneViewModelBase : BasePaneViewModel<OccurrenceMatchListPaneView>
    {
        private readonly ITitleGenerationRules titleGenerationRules;
        private bool isConnected;
        private ObservableCollection<BaseRowViewModel> items;
        private string connectionStatusMessage;


        /// <summary>
        /// No data is loaded here; loading waits for `OnInitialDataLoad`. `Items` is created before
        /// the `ConnectionChanged` subscription, so a connection event that reaches `ClearItems`
        /// always finds a collection.
        /// </summary>
        protected OccurrenceMatchListPaneViewModelBase(Mediator scope, IOccurrenceMatchResultRowViewModelProvider rowProvider, IFrontendExternalDataSourceRegistry externalDataSourceRegistry, IAsyncHelper asyncHelper, IPerspectiveModule module, ITitleGenerationRules titleGenerationRules,
            IItemPropertyMapperFactory itemPropertyMapperFactory) :
            base(new OccurrenceMatchListPaneView(), scope, module)
        {
            this.titleGenerationRules = titleGenerationRules;
            RowProvider = rowProvider;
            ExternalDataSourceRegistry = externalDataSourceRegistry;
            AsyncHelper = asyncHelper;
            ItemPropertyMapperFactory = itemPropertyMapperFactory;
            // The same feature check as in ConnectedChanged applies from the start, so a source
            // without the PpId feature counts as disconnected.
            IsConnected = SourceIsConnected;
            SortingProvider = new OccurrenceComparisionListCustomSorterProvider();
            Items = new ObservableCollection<BaseRowViewModel>();
            ExternalDataSourceRegistry.ConnectionChanged += ConnectedChanged;
            View.DoubleClick += OnDoubleClick;
            View.SelectionChanged += SelectionChanged;
            RebuildCommand = new DelegateCommand(OnRebuildCommandExecute);
        }

        public bool ClientSideSorting => true;
        public ICommand RebuildCommand { get; }
        public ICustomSorterProvider SortingProvider { get; }

        public object CurrentSortColumn { get; set; }

        public bool IsConnected
        {
            get => isConnected;
            set
            {
                // Assigning the same value raises no notification, so bindings only see real
                // connect or disconnect transitions.
                if (isConnected == value)
                    return;
                isConnected = value; 
                Notify(nameof(IsConnected));
            }
        }

        public bool HasChanged { get; set; }
        public ObservableCollection<BaseRowViewModel> Items
        {
            get => items;
            set
            {
                if (items == value)
                    return;
                items = value;
                Notify(nameof(Items));
            }
        }

        public string ConnectionStatusMessage
        {
            get => connectionStatusMessage;
            set
            {
                if (connectionStatusMessage == value)
                    return;
                connectionStatusMessage = value;
                Notify(nameof(ConnectionStatusMessage));
            }
        }

        /// <summary>
        /// The `Items` setter only notifies `Items`, so this derived text is refreshed by the
        /// explicit `Notify` at the end of `LoadData`.
        /// </summary>
        public string LoadingStatus => Items != null ? $"{Items.Count} {Languages.Language.GetLang("LANG_OF")} {Items.Count}" : string.Empty;

        /// <summary>
        /// The constructor assigns a non-null collection, so this stays false unless `Items` is
        /// later set to null.
        /// </summary>
        public bool IsNotCompleted => Items == null;

        public IColumnManager ColumnDefinitions { get; set; }
        /// <summary>
        /// Replaced with a new collection on every selection change rather than edited in place.
        /// </summary>
        public ObservableCollection<BaseRowViewModel> SelectedItems { get; set; }
        protected override string PaneName => Languages.Language.GetLang("LANG_OCCURRENCE_COMPARISON_LIST");
        protected IOccurrenceMatchResultRowViewModelProvider RowProvider { get; }
        protected IFrontendExternalDataSourceRegistry ExternalDataSourceRegistry { get; }
        protected IAsyncHelper AsyncHelper { get; }
        protected IItemPropertyMapperFactory ItemPropertyMapperFactory { get; }
        protected SelectionEventHandler SelectionEventHandler { get; set; }

        /// <summary>
        /// Connected and the current source supports the PpId feature.
        /// </summary>
        private bool SourceIsConnected => ExternalDataSourceRegistry.IsConnected && ExternalDataSourceRegistry.GetCurrentDataSource()?.SupportsFeature(ExternalDataSourceFeatures.PpId) == true;


        protected override ITitleBuilder CreateTitleController()
        {
            return new PaneNameSelectionTitleBuilder(PaneName, SupportsMultiSelection.Yes, titleGenerationRules);
        }

        /// <summary>
        /// The focus type is chosen by what kinds of content the rows hold. Rows with both
        /// occurrences and external instances focus `IOccurrenceMatchResult`, only external
        /// instances focus `IExternalOccurrence`, and only occurrences focus `Domain.Occurrence`.
        /// The three conditions exclude each other, so at most one `Set` runs. No rows, or rows
        /// with neither kind, leave the focus unchanged.
        /// </summary>
        protected override void Focused()
        {
            if (Items == null)
                return;

            if (Items.Any(vm => vm.Occurrences.Any()))
                if (Items.Any(vm => vm.ExternalInstances.Any()))
                    Scope.Focus.Set(GetType(), typeof(IOccurrenceMatchResult));
            if (!Items.Any(vm => vm.Occurrences.Any()))
                if (Items.Any(vm => vm.ExternalInstances.Any()))
                    Scope.Focus.Set(GetType(), typeof(IExternalOccurrence));
            if (Items.Any(vm => vm.Occurrences.Any()))
                if (!Items.Any(vm => vm.ExternalInstances.Any()))
                    Scope.Focus.Set(GetType(), typeof(Domain.Occurrence));
        }

        /// <summary>
        /// SelectedItems stays null until the first SelectionChanged, so a double click before any
        /// selection does nothing.
        /// </summary>
        protected void OnDoubleClick()
        {
            if (Items == null)
                return;
            if (!Items.Any())
                return;
            if (SelectedItems == null)
                return;

            // Two selected rows yield a list of their two `MatchResult` values, highlighted
            // together after the current event.
            var highlightMe = SelectedItems.Select(vm => vm.MatchResult).ToList();
            Scope.For<IOccurrenceMatchResult>().Selection.Highlight.FireAfter(highlightMe);
        }

        protected void SelectionChanged(IList selectedVms)
        {
            // The view reports an untyped `IList`, which is converted to row view models before
            // anything else uses it.
            var rowVms = selectedVms.ToListOf<BaseRowViewModel>();
            SelectedItems = new ObservableCollection<BaseRowViewModel>(rowVms);

            // Rows whose `ExternalInstances` is null or empty are filtered out first, so
            // `SelectMany` never meets a null sequence.
            List<IExternalOccurrence> instances = rowVms.Where(vm => !vm.ExternalInstances.IsNullOrEmpty())
                .SelectMany(vm => vm.ExternalInstances).AsList();
            Scope.For<IExternalOccurrence>().Selection.Set(instances);

            // The same instance list also becomes the `IExternalItem` selection, so listeners of
            // either type see the same objects.
            Scope.For<IExternalItem>().Selection.Set(instances);

            // Unlike the instance list, this takes `MatchResult` from every selected row without
            // filtering.
            List<IOccurrenceMatchResult> occurrences = SelectedItems.Select(vm => vm.MatchResult).ToList();
            Scope.For<IOccurrenceMatchResult>().Selection.Set(occurrences);
        }

        protected void ClearItems()
        {
            // Clearing in place keeps the bound collection instance; the `Items` setter and its
            // notification are not involved.
            Items.Clear();
        }

        /// <summary>
        /// The base load runs first, and columns are set up before `LoadData` so rows arrive into a
        /// configured grid.
        /// </summary>
        protected override void OnInitialDataLoad() 
        {
            base.OnInitialDataLoad();
            SetupColumns();
            LoadData();
        }

        protected abstract void SetupColumns();

        protected abstract void FireLinkedItemSelectionChanged();
        
        /// <summary>
        /// Rebuilding does not recheck the connection; it branches on `IsConnected` as last
        /// assigned.
        /// </summary>
        private void OnRebuildCommandExecute(object args)
        {
            LoadData();
        }

        /// <summary>
        /// `IsConnected` must be updated before `LoadData`, because `LoadData` branches on it.
        /// </summary>
        private void ConnectedChanged()
        {
            IsConnected = SourceIsConnected;
            LoadData();
        }

        private void LoadData()
        {
            // On the connected path this method never touches `Items`; rows change only through
            // the subclass's `FireLinkedItemSelectionChanged`.
            if (IsConnected)
            {
                FireLinkedItemSelectionChanged();
                ConnectionStatusMessage = null;
            }
            else
            {
                ClearItems();
                ConnectionStatusMessage = Languages.Language.GetLang("LANG_CONNECT_TO_IFC");
            }

            // Raised on both branches, since either may have changed the row count.
            Notify(() => LoadingStatus);
        }
    }
}
