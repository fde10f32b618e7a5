/*
 * Shows the change log of the one product currently selected, as a grid of
 * LogEntryListEntryViewModel rows. While the pane is active it listens to product selection,
 * product edits and global focus changes, and it loads once at activation for the current focus;
 * deactivation removes the same handlers. Each load clears the list, fetches entries on a
 * background thread under a loading message, and keeps them only if no later clear or load has
 * happened since, tracked by the loadVersion counter. Column definitions are built in the
 * constructor and saved when the pane closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Desktop.Common.Panes;
using Domain;
using Domain.DynGui;
using Domain.Services.Logs;
using Domain.Services.Logs.Products;
using Frontend.Controls.WPF.GridListView;
using Frontend.Controls.WPF.GridListView.AddRemoveColumns;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.Progress;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM.Property.Mapper;
using Language = Languages.Language;

namespace Desktop.Common.Logs.LogEntryList
{
    public sealed class LogEntryListViewModel : BasePaneViewModel<LogEntryListView>
    {
        private readonly ILoadingMessageService loadingMessageService;
        private readonly IUserPermission user;
        private readonly ISqlExecuter executer;
        private readonly IDynGuiModelProvider modelProvider;
        private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
        private readonly IColumnBuilder columnBuilder;
        /// <summary>
        /// Set once, from GetColumnDefinitions in the constructor, and saved in OnClosingAsync.
        /// </summary>
        private IColumnManager columnDefinitions;
        /// <summary>
        /// Bumped by every ClearLogList; a load remembers the value after its own clear and adds
        /// rows only if the value is unchanged when the fetch returns.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Key handed to CreateColumnManager, under which the column layout is kept.
        /// </summary>
        private const string SaveKey = "LogEntriesListViewModel";

        public LogEntryListViewModel(
            Mediator scope,
            ILoadingMessageService loadingMessageService,
            IUserPermission user,
            ISqlExecuter executer,
            IDynGuiModelProvider modelProvider,
            IItemPropertyMapperFactory itemPropertyMapperFactory,
            IColumnBuilder columnBuilder,
            ITitleHandler titleHandler,
            IPerspectiveModule currentPerspective)
            : base(new LogEntryListView(), scope, titleHandler, currentPerspective)
        {
            this.loadingMessageService = loadingMessageService;
            this.user = user;
            this.modelProvider = modelProvider;
            this.itemPropertyMapperFactory = itemPropertyMapperFactory;
            this.columnBuilder = columnBuilder;
            this.executer = executer;

            LogEntries = new ObservableCollection<LogEntryListEntryViewModel>();
            // Must run after columnBuilder is assigned above, because it builds the columns
            // through it.
            GetColumnDefinitions();
        }

        public IColumnManager ColumnDefinitions
        {
            get => columnDefinitions;
            private set
            {
                columnDefinitions = value;
                // LogEntries is notified too, so the bound list picks up the rows again under the
                // new columns.
                Notify(nameof(ColumnDefinitions));
                Notify(nameof(LogEntries));
            }
        }

        public ObservableCollection<LogEntryListEntryViewModel> LogEntries { get; }
        protected override string PaneName => Language.GetLang("LANG_LOG");

        protected override void ConfigureTitle(ITitleHandler titleHandler)
        {
            // The title follows a single Product selection, to match the pane loading logs for
            // exactly one product.
            titleHandler.Configure(PaneName, SupportsMultiSelection.No, TitleType.PaneNameSelectionAndSearch, new[] { typeof(Product) });
        }

        protected override async Task OnActivatingAsync(CancellationToken cancellationToken)
        {
            await base.OnActivatingAsync(cancellationToken);
            Scope.For<Product>().Selection.Changed.After += ProductSelectionChangedAsync;
            Scope.For<Product>().Edit.After += ProductEditedAsync;
            Scope.Focus.Changed += (OnGlobalFocusChangedAsync);
            // Runs the focus handler once by hand so the pane shows the right log straight away
            // instead of waiting for the next focus event.
            await OnGlobalFocusChangedAsync(Scope.Focus.FocusedEntityType, cancellationToken);
        }

        protected override async Task OnDeactivatingAsync(CancellationToken cancellationToken)
        {
            // Removes exactly the handlers added in OnActivatingAsync, so an inactive pane does
            // not reload on product changes.
            Scope.For<Product>().Selection.Changed.After -= ProductSelectionChangedAsync;
            Scope.For<Product>().Edit.After -= ProductEditedAsync;
            Scope.Focus.Changed -= (OnGlobalFocusChangedAsync);
            await base.OnDeactivatingAsync(cancellationToken);
        }   

        protected override async Task OnClosingAsync(CancellationToken cancellationToken)
        {
            await base.OnClosingAsync(cancellationToken);
            // The column layout is saved after the base closing work has finished.
            ColumnDefinitions.Save();
        }

        protected override Task FocusedAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private async Task ProductEditedAsync(
            IReadOnlyCollection<Product> products,
            CancellationToken cancellationToken)
        {
            // An edit reloads the log through the selection handler, so a single edited product
            // shows its new entries; a null collection is ignored.
            if (products != null)
                await ProductSelectionChangedAsync(products, cancellationToken);
        }

        private async Task ProductSelectionChangedAsync(
            IReadOnlyCollection<Product> products,
            CancellationToken cancellationToken)
        {
            // Only a selection of exactly one product loads; none or several leave the current
            // rows in place rather than clearing them.
            if (products == null || products.Count != 1)
                return;

            DynGuiModel model = modelProvider.ArticleDataModel;
            int productId = products.First().Id;
            // The model is captured once here and handed to the manager through a lambda; GetAll
            // asks for all entries of the product.
            var productLogManager = new ProductLegacyLogManager(() => model, itemPropertyMapperFactory);
            await LoadLogListAsync(
                () => productLogManager.GetLogsForProductId(
                    productId, user, executer, new ProductLegacyLogManagerGetLogOptions { GetAll = true }),
                cancellationToken);
        }

        private Task OnGlobalFocusChangedAsync(FocusChangedEventArgs e, CancellationToken cancellationToken)
        {
            return OnGlobalFocusChangedAsync(e.EntityType, cancellationToken);
        }

        private async Task OnGlobalFocusChangedAsync(Type focusedEntityType, CancellationToken cancellationToken)
        {
            // Focus moving to a log entry type, such as this pane's own rows, is ignored so that
            // clicking into the log does not empty it; a null type is ignored as well.
            if (focusedEntityType == null || typeof(LogEntryBase).IsAssignableFrom(focusedEntityType))
                return;

            if (focusedEntityType == typeof(Product))
            {
                IReadOnlyCollection<object> selectedItems = Scope.For(focusedEntityType).Selection.Get();
                // A focused product type with nothing selected clears the list, since there is no
                // product to show logs for.
                if (selectedItems == null || !selectedItems.Any())
                {
                    ClearLogList();
                    return;
                }

                // Reads the selection again as typed Product items; several selected products
                // return early without clearing.
                await ProductSelectionChangedAsync(Scope.For<Product>().Selection.Get(), cancellationToken);
                return;
            }

            // Focus on any other entity type clears the list.
            ClearLogList();
        }

        private void ClearLogList()
        {
            // A new version makes any load still running drop its rows when it finishes.
            loadVersion++;
            LogEntries.Clear();
        }

        private async Task LoadLogListAsync(
            Func<IEnumerable<ILogEntry>> getLogAction, CancellationToken cancellationToken)
        {
            ClearLogList();
            // Read after ClearLogList has bumped the counter, so this load owns the new value.
            int version = loadVersion;

            // The using block takes the loading message down on every exit, including the stale
            // return and an exception from the fetch.
            using (loadingMessageService.Show(View))
            {
                // The fetch and the wrapping into row view models run on the thread pool, and
                // AsList turns the sequence into a list there, off the UI thread; the token only
                // stops a task that has not started yet.
                var logEntries = await Task.Run(
                    () => getLogAction().Select(e => new LogEntryListEntryViewModel(e)).AsList(),
                    cancellationToken);

                // Example: a load takes version 5, the user picks another product, and
                // ClearLogList sets 6; when the first fetch returns, 5 differs from 6 and its rows
                // are dropped.
                if (version != loadVersion)
                    return;

                LogEntries.AddRangeUnique(logEntries);
            }
        }

        private void GetColumnDefinitions()
        {
            // Pre-increment makes positions start at 1, so Time is 1 and ChangeSource is 10.
            int defaultPosition = 0;
            string groupName = Language.GetLang("LANG_LOG");
            // Each column key is the name of a property on LogEntryListEntryViewModel, and every
            // column shares the log group name.
            columnBuilder.SetDefaultColumns(new[]
            {
                new GridListColumnDefinition("Time", Language.GetLang("LANG_TIME"))
                {
                    DefaultPosition = ++defaultPosition,
                    DataFormat = ListViewColumnDataFormat.DateTime,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("ActionAndField", $"{Language.GetLang("LANG_ACTION")} - {Language.GetLang("LANG_FIELD")}")
                {
                    DefaultPosition = ++defaultPosition,
                    DefaultWidth = 150,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("Action", Language.GetLang("LANG_ACTION"))
                {
                    DefaultPosition = ++defaultPosition,
                    IncludeOption = ListViewColumnIncludeOption.Excel | ListViewColumnIncludeOption.CSV,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("Field", Language.GetLang("LANG_FIELD"))
                {
                    DefaultPosition = ++defaultPosition,
                    IncludeOption = ListViewColumnIncludeOption.Excel | ListViewColumnIncludeOption.CSV,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("OldValue", Language.GetLang("LANG_OLD_VALUE"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("NewValue", Language.GetLang("LANG_NEW_VALUE"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("UserInfo", Language.GetLang("LANG_USER"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("ChangeNote", Language.GetLang("LANG_LOG_NOTE"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("ChangeList", Language.GetLang("LANG_CHANGE_LIST"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
                new GridListColumnDefinition("ChangeSource", Language.GetLang("LANG_CHANGE_SOURCE"))
                {
                    DefaultPosition = ++defaultPosition,
                    GroupName = groupName,
                },
            });

            // Built after SetDefaultColumns, so the manager is created once the default set is in
            // place.
            IColumnManager addRemoveColumnManager = columnBuilder.CreateColumnManager(SaveKey);
            ColumnDefinitions = addRemoveColumnManager;
        }
    }
}
