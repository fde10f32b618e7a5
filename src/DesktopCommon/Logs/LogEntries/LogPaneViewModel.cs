/*
 * A single log pane that swaps its content to match the entity type focused in the mediator. Known
 * types map to log list view models that are each created lazily on first use. Product goes to the
 * older log entry list. Focusing a log entry itself keeps the current list. Any other type, or no
 * focus, shows a placeholder with the plain log title. Title, closing and focusing are passed on
 * to whichever pane is current. The focus subscription is made when the pane initializes and
 * removed when it closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Logs.LogEntryList;
using Desktop.Common.PaneTitles;
using Desktop.Common.Panes;
using Domain;
using Domain.Services.Logs;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Frontend.WPF.ViewModels;
using Languages;

namespace Desktop.Common.Logs.LogEntries
{
    public sealed class LogPaneViewModel : ViewModel<LogPaneView>, IPaneViewModel
    {
        /// <summary>
        /// Entity types still routed to the older log entry list rather than the typed log view
        /// models.
        /// </summary>
        private static readonly Type[] OldLogPaneTypes = { typeof(Product) };
        private readonly Lazy<LogEntryListViewModel> oldLogViewModel;
        /// <summary>
        /// Each entry builds its view model only the first time its type is focused. The same
        /// instance is then reused.
        /// </summary>
        private readonly Dictionary<Type, Lazy<IPaneViewModel>> logPaneMap;
        private readonly Mediator scope;
        /// <summary>
        /// Placeholder shown when nothing is focused or the focused type has no log view.
        /// </summary>
        private readonly IPaneViewModel nullPane = new NullPaneViewModel(Language.GetLang("LANG_LOG"));
        private IPaneViewModel currentPane;
        private Title title;
        
        public LogPaneViewModel(Mediator scope,
            Func<ArticleLogViewModel> articleLogViewModelFactory,
            Func<OccurrenceLogViewModel> occurrenceLogViewModelFactory,
            Func<RoomLogViewModel> roomLogViewModelFactory,
            Func<RoomTemplateLogViewModel> roomTemplateLogViewModelFactory,
            Func<ProjectLogViewModel> projectLogViewModelFactory,
            Func<RoomLevelLogViewModel> roomFunctionLogViewModelFactory,
            Func<SystemLogViewModel> systemLogViewModelFactory,
            Func<FileLogViewModel> fileLogViewModelFactory,
            Lazy<LogEntryListViewModel> oldLogViewModel) : base(new LogPaneView())
        {
            this.scope = scope;
            this.oldLogViewModel = oldLogViewModel;

            // Reading Value forces the older log list view model to be created now rather than on
            // first Product focus.
            _ = this.oldLogViewModel.Value;
            
            logPaneMap = new Dictionary<Type, Lazy<IPaneViewModel>>
            {
                [typeof(Article)] = new Lazy<IPaneViewModel>(() => articleLogViewModelFactory()),
                [typeof(Occurrence)] = new Lazy<IPaneViewModel>(() => occurrenceLogViewModelFactory()),
                [typeof(Room)] = new Lazy<IPaneViewModel>(() => roomLogViewModelFactory()),
                [typeof(RoomTemplate)] = new Lazy<IPaneViewModel>(() => roomTemplateLogViewModelFactory()),
                [typeof(RoomLevel)] = new Lazy<IPaneViewModel>(() => roomFunctionLogViewModelFactory()),
                [typeof(ProjectEntity)] = new Lazy<IPaneViewModel>(() => projectLogViewModelFactory()),
                [typeof(Domain.System)] = new Lazy<IPaneViewModel>(() => systemLogViewModelFactory()),
                [typeof(FileMeta)] = new Lazy<IPaneViewModel>(() => fileLogViewModelFactory()),
            };
            
            // Starts on the placeholder so Title and CanClosePane have a pane to read before any
            // focus arrives.
            CurrentPane = nullPane;
        }
        
        public bool NoEntitiesSelected { get; set; }
        
        IView IPaneViewModel.View => View;
        public Title Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string SerializationTag => GuidToPaneConfigurationMap.GetSerializationTagForType(GetType());
        public bool CanClosePane => CurrentPane.CanClosePane;
        public bool IsPaneVisible => CurrentPane.CanClosePane;
        public IPaneViewModel CurrentPane
        {
            get => currentPane;
            private set
            {
                // SetProperty returns true only when the pane actually changed. Only then are the
                // dependent flags raised and the title copied from the new pane.
                if (SetProperty(ref currentPane, value))
                {
                    Notify(nameof(CanClosePane));
                    Notify(nameof(IsPaneVisible));
                    Title = CurrentPane.Title;
                }
            }
        }

        public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;

        public async Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default)
        {
            // This pane's own closing hooks run first. The result is whatever the current child
            // pane answers.
            await InvokeOnClosingAsync(cancellationToken);
            return await CurrentPane.TryCloseAsync(canAbort, cancellationToken);
        }

        public bool CanFocus() => CurrentPane.CanFocus();
        public Task OnFocusedAsync(CancellationToken cancellationToken = default) => CurrentPane.OnFocusedAsync(cancellationToken);
        
        protected override void OnInitializing()
        {
            base.OnInitializing();

            // Subscribes before reading the current focus, so the pane matches the focus from the
            // start.
            scope.Focus.Changed += FocusChanged;
            SetFocusedPane(scope.Focus.GetFocusedEntityType());
        }
        
        protected override async Task OnActivatingAsync(CancellationToken cancellationToken)
        {
            await base.OnActivatingAsync(cancellationToken);

            // Re-applies the focused type on every activation.
            SetFocusedPane(scope.Focus.GetFocusedEntityType());
        }

        protected override async Task OnClosingAsync(CancellationToken cancellationToken)
        {
            await base.OnClosingAsync(cancellationToken);
            
            scope.Focus.Changed -= FocusChanged;
        }
        
        /// <summary>
        /// Lookup order is: typed map, then older list types, then log entry types, then nothing.
        /// Focusing an ArticleLogEntry returns CurrentPane, so the article log stays in place while
        /// a row inside it is focused.
        /// </summary>
        private IPaneViewModel GetPaneFor(Type focusedType)
        {
            if (logPaneMap.TryGetValue(focusedType, out var paneViewModel))
            {
                return paneViewModel.Value;
            }

            if (Array.Exists(OldLogPaneTypes, x => x == focusedType))
            {
                return oldLogViewModel.Value;
            }

            if (typeof(LogEntryBase).IsAssignableFrom(focusedType))
            {
                return CurrentPane;
            }
                
            if (typeof(ILogEntry).IsAssignableFrom(focusedType))
            {
                return CurrentPane;
            }
            
            // An unmapped type gives null, which SetFocusedPane turns into the placeholder.
            return null;
        }
        
        /// <summary>
        /// Raises change notifications for the pane properties even when CurrentPane kept its
        /// value, so bindings re-read them.
        /// </summary>
        private void RefreshCurrentPane()
        {
            Notify(nameof(NoEntitiesSelected));
            Notify(nameof(CurrentPane));
            Notify(nameof(Title));
            Notify(nameof(CanClosePane));
        }
        
        private void FocusChanged(FocusChangedEventArgs e) => SetFocusedPane(e.EntityType);
        
        private void SetFocusedPane(Type entityType)
        {
            IPaneViewModel newPane;
            
            if (entityType != null)
            {
                newPane = GetPaneFor(entityType);
            }
            else
            {
                // With no focused type, the placeholder is chosen and the no-selection flag is
                // raised at once. The steps below still run, but they change nothing if the
                // placeholder is already current.
                newPane = nullPane;
                NoEntitiesSelected = true;
                RefreshCurrentPane();
            }
            
            // This covers a log entry being focused and the same entity type being focused again.
            // No pane swap happens; only the bindings are refreshed.
            if (CurrentPane == newPane)
            {
                RefreshCurrentPane();
                return;
            }
            
            // A null result and the placeholder both land in the else branch. Both therefore end
            // on the placeholder with NoEntitiesSelected set.
            if (newPane != null && newPane != nullPane)
            {
                CurrentPane = newPane;
                NoEntitiesSelected = false;
            }
            else
            {
                CurrentPane = nullPane;
                NoEntitiesSelected = true;
            }
            
            RefreshCurrentPane();
        }

        /// <summary>
        /// Placeholder pane with no view. It can always be closed and focused, and its close
        /// request always succeeds.
        /// </summary>
        private sealed class NullPaneViewModel : IPaneViewModel
        {
            public NullPaneViewModel(string defaultTitle)
            {
                Title = new Title();
                // The title formatter ignores its argument and always returns the default text.
                Title.Configure(defaultTitle, _ => defaultTitle);
            }
            
            public IView View => null;
            public Title Title { get;  }
            public string SerializationTag => string.Empty;
            public bool CanClosePane => true;
            public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.BottomOfMainList;
            
            public Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);
            public bool CanFocus() => true;
            public Task OnFocusedAsync(CancellationToken cancellationToken = default) => Task.FromResult(false);
        }
    }
}
