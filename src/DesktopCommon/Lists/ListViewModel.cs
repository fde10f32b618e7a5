using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;

namespace Desktop.Common.Lists
{
    /// <summary>
    /// A list pane of parametric items with plain rows, whose title a title handler keeps and
    /// which reads its items asynchronously while it is active.
    /// </summary>
    public abstract class ListViewModel<TItem> : ListViewModelBase<TItem, ParametricItemListItemViewModel<TItem>>
        where TItem : DbParametricItem, new()
    {
        private readonly ITitleHandler titleHandler;
        private bool titleConfigured;

        protected ListViewModel(
            Mediator scope,
            ParametricItemListConfiguration configuration,
            IProject project,
            IPerspectiveModule module,
            IDbItemBuilderFactory itemMapperBuilderFactory,
            IColumnBuilder<TItem> columnBuilder,
            ITitleHandler titleHandler,
            IParametricItemViewModelFactory<TItem, ParametricItemListItemViewModel<TItem>> viewModelFactory)
            : base(scope, configuration, project, module, columnBuilder, null, viewModelFactory)
        {
            ItemMapperBuilderFactory = itemMapperBuilderFactory;
            this.titleHandler = titleHandler;
        }

        protected IDbItemBuilderFactory ItemMapperBuilderFactory { get; }

        public override Title Title
        {
            get
            {
                if (!titleConfigured)
                {
                    titleConfigured = true;
                    ConfigureTitle(titleHandler);
                }
                return titleHandler.Title;
            }
        }

        /// <summary>Names the pane and the selections its title shows.</summary>
        protected virtual void ConfigureTitle(ITitleHandler titleHandler)
        {
            titleHandler.Configure(PaneName, SupportsMultiSelection.Yes, TitleType.PaneNameSelection);
        }

        /// <summary>Runs when the pane starts following its scope (it is shown).</summary>
        protected virtual Task OnActivatingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>Runs when the pane stops following its scope (it is closed).</summary>
        protected virtual Task OnDeactivatingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        protected override void OnSubscribeToEvents()
        {
            base.OnSubscribeToEvents();
            RunOnUiThread(OnActivatingAsync);
        }

        protected override void OnUnsubscribeFromEvents()
        {
            base.OnUnsubscribeFromEvents();
            RunOnUiThread(OnDeactivatingAsync);
        }

        // The show and close notices are synchronous: a failure surfaces on the dispatcher, as
        // that of an event handler does.
        private static async void RunOnUiThread(System.Func<CancellationToken, Task> step) => await step(CancellationToken.None);

        /// <summary>Reads the items the filter matches and shows them in place of the rows.</summary>
        protected async Task ReloadAsync(DbFilter filter, CancellationToken cancellationToken)
        {
            NavigationFilter = filter;
            await ForceReloadAsync(cancellationToken);
        }

        /// <summary>Reads the items of the current filter again.</summary>
        protected async Task ForceReloadAsync(CancellationToken cancellationToken)
        {
            var items = await Read().GetAsync(cancellationToken);
            ShowItems(items);
        }
    }
}
