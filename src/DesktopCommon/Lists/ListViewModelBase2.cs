using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM;
using Infrastructure.ORM.Filter;

namespace Desktop.Common.Lists
{
    /// <summary>
    /// A list pane of parametric items: it reads the items its navigation filter matches through
    /// the item reader the pane names (sorted as set) and shows one row view model per item. The
    /// pane gives the focus of its scope to itself and its item type.
    /// </summary>
    public abstract class ListViewModelBase<TItem, TViewModel> : PropertyChangedImpl, IPaneViewModel, IListPane
        where TItem : DbParametricItem, new()
        where TViewModel : ParametricItemListItemViewModel<TItem>
    {
        private readonly IParametricItemViewModelFactory<TItem, TViewModel> viewModelFactory;
        private readonly ITitleGenerationRules titleGenerationRules;
        private ITitleBuilder titleController;
        private bool isPaneVisible;
        private bool initialized;
        // Kept untyped: the sort type is WPF's (WindowsBase), loaded only when a sort is set.
        private object sortDescription;

        protected ListViewModelBase(
            Mediator scope,
            ParametricItemListConfiguration configuration,
            IProject project,
            IPerspectiveModule module,
            IColumnBuilder<TItem> columnBuilder,
            ITitleGenerationRules titleGenerationRules,
            IParametricItemViewModelFactory<TItem, TViewModel> viewModelFactory)
        {
            Scope = scope;
            Configuration = configuration;
            Project = project;
            Module = module;
            ColumnBuilder = columnBuilder;
            this.titleGenerationRules = titleGenerationRules;
            this.viewModelFactory = viewModelFactory;
            module.Views.Shown += OnPaneShown;
            module.Views.Hidden += OnPaneHidden;
        }

        public Mediator Scope { get; }

        protected ParametricItemListConfiguration Configuration { get; }

        protected IProject Project { get; }

        protected IPerspectiveModule Module { get; }

        protected IColumnBuilder<TItem> ColumnBuilder { get; }

        /// <summary>The column layout the list shows (made by <see cref="SetInitialDefaultColumns"/>).</summary>
        public IColumnManager ColumnManager { get; private set; }

        /// <summary>The rows of the list, one per item read.</summary>
        public ObservableCollection<TViewModel> Items { get; } = new ObservableCollection<TViewModel>();

        /// <summary>Restricts the items read (what the navigation selected); null reads all.</summary>
        public DbFilter NavigationFilter { get; set; }

        /// <summary>The order of the rows; null keeps the reader's order.</summary>
        public SortDescriptionCollection SortDescription
        {
            get => (SortDescriptionCollection)sortDescription;
            set => sortDescription = value;
        }

        public abstract string PaneName { get; }

        /// <summary>The pane has no view of its own: the main window shows it in the shared <see cref="ListPaneView"/>.</summary>
        public IView View { get; protected set; }

        public virtual Title Title => TitleController.Title;

        public string SerializationTag => Desktop.Common.GuidToPaneConfigurationMap.GetSerializationTagForType(GetType());

        public virtual bool CanClosePane => true;

        public virtual PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;

        public bool IsPaneVisible
        {
            get => isPaneVisible;
            set
            {
                if (isPaneVisible == value)
                    return;
                isPaneVisible = value;
                Notify(nameof(IsPaneVisible));
                if (value)
                    EnsureInitialized();
                OnIsVisibleChanged();
            }
        }

        protected ITitleBuilder TitleController => titleController ??= new PaneNameSelectionTitleBuilder(PaneName, SupportsMultiSelection.Yes, titleGenerationRules);

        public virtual void OnIsVisibleChanged()
        {
        }

        /// <summary>A list holds no unsaved edits: it closes, leaving the scope's events.</summary>
        public virtual Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default)
        {
            if (initialized)
            {
                initialized = false;
                OnUnsubscribeFromEvents();
            }
            return Task.FromResult(true);
        }

        public virtual bool CanFocus() => true;

        public Task OnFocusedAsync(CancellationToken cancellationToken = default) =>
            CanFocus() ? Scope.Focus.SetAsync(GetType(), typeof(TItem), cancellationToken) : Task.CompletedTask;

        /// <summary>Adds a row for an item (an item added elsewhere that belongs to the list).</summary>
        public void AddItem(TItem item)
        {
            if (Items.Any(row => ReferenceEquals(row.Item, item)))
                return;
            Items.Add(viewModelFactory.Create(item));
        }

        /// <summary>The rows the user chose become the selection of the pane's scope.</summary>
        public void SelectRows(System.Collections.IList rows) =>
            Scope.For<TItem>().Selection.SetFor(this, rows.OfType<TViewModel>().Select(row => row.Item).ToList());

        /// <summary>Reads the items the filter matches and shows them in place of the rows.</summary>
        public void Load(DbFilter filter)
        {
            NavigationFilter = filter;
            ShowItems(Read().Get());
        }

        /// <summary>Reads the items of the current navigation filter again.</summary>
        public void ReloadAll() => Load(NavigationFilter);

        /// <summary>The reader of the list's item type.</summary>
        protected abstract IDbItemBuilder<TItem> GetBuilder();

        /// <summary>Sets the columns shown when the user has saved no layout.</summary>
        protected virtual void SetInitialDefaultColumns(IColumnBuilder<TItem> columnBuilder)
        {
        }

        /// <summary>Runs once, when the pane is first shown.</summary>
        protected virtual void OnInitialize()
        {
            SetInitialDefaultColumns(ColumnBuilder);
            ColumnManager = ColumnBuilder.CreateColumnManager($"{GetType().Name}<{typeof(TItem).Name}>");
        }

        protected virtual void OnSubscribeToEvents()
        {
        }

        protected virtual void OnUnsubscribeFromEvents()
        {
        }

        protected IDbItemBuilder<TItem> Read()
        {
            var builder = GetBuilder();
            if (NavigationFilter != null)
                builder = builder.Filter(NavigationFilter);
            return sortDescription == null ? builder : builder.SortBy(GetOrderBy());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private OrderByCollection GetOrderBy() => SortDescription.ToOrderByCollection();

        protected void ShowItems(IEnumerable<TItem> items)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(viewModelFactory.Create(item));
        }

        /// <summary>The first time the pane is shown it sets its columns, follows its scope and reads its items.</summary>
        private void EnsureInitialized()
        {
            if (initialized)
                return;
            initialized = true;
            OnInitialize();
            OnSubscribeToEvents();
            ReloadAll();
        }

        private void OnPaneShown(IPaneContainerViewModel<IView> pane)
        {
            if (ReferenceEquals(pane.ViewModel, this))
                IsPaneVisible = true;
        }

        private void OnPaneHidden(IPaneContainerViewModel<IView> pane)
        {
            if (ReferenceEquals(pane.ViewModel, this))
                IsPaneVisible = false;
        }
    }
}
