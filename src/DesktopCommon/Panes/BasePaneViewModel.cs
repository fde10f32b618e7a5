using System;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Frontend.WPF.ViewModels;

namespace Desktop.Common.Panes
{
    /// <summary>
    /// The base of a pane that owns its view. The pane follows its perspective's views handler:
    /// when it is shown it subscribes to its events (and loads its data the first time), when it
    /// is hidden it unsubscribes; it takes the focus of its scope when it is focused.
    /// </summary>
    public abstract class BasePaneViewModel<TView> : ViewModel<TView>, IPaneViewModel where TView : IView
    {
        private ITitleBuilder titleController;
        private readonly ITitleHandler titleHandler;
        private bool titleConfigured;
        private bool isPaneVisible;
        private bool isSubscribed;
        private bool initialDataLoaded;

        protected BasePaneViewModel(TView view, Mediator scope, IPerspectiveModule currentPerspective) : base(view)
        {
            Scope = scope;
            CurrentPerspective = currentPerspective;
            CurrentPerspective.Views.Shown += OnPaneShown;
            CurrentPerspective.Views.Hidden += OnPaneHidden;
        }

        /// <summary>A pane whose title the title handler keeps (see <see cref="ConfigureTitle"/>).</summary>
        protected BasePaneViewModel(TView view, Mediator scope, ITitleHandler titleHandler, IPerspectiveModule currentPerspective)
            : this(view, scope, currentPerspective)
        {
            this.titleHandler = titleHandler;
        }

        /// <summary>The selection and focus scope of the pane's perspective.</summary>
        public Mediator Scope { get; }

        public IPerspectiveModule CurrentPerspective { get; }

        IView IPaneViewModel.View => View;

        public Title Title
        {
            get
            {
                if (titleHandler == null)
                    return TitleController.Title;
                if (!titleConfigured)
                {
                    titleConfigured = true;
                    ConfigureTitle(titleHandler);
                }
                return titleHandler.Title;
            }
        }

        public string SerializationTag => GuidToPaneConfigurationMap.GetSerializationTagForType(GetType());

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
                OnIsVisibleChanged();
            }
        }

        /// <summary>Keeps the pane's title (name, selection, search).</summary>
        protected ITitleBuilder TitleController => titleController ??= CreateTitleController();

        protected abstract string PaneName { get; }

        public virtual void OnIsVisibleChanged()
        {
        }

        /// <summary>A pane holds no unsaved edits: it closes (after OnClosingAsync).</summary>
        public virtual async Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default)
        {
            await InvokeOnClosingAsync(cancellationToken);
            return true;
        }

        public virtual bool CanFocus() => true;

        public Task OnFocusedAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (!CanFocus())
                return Task.CompletedTask;
            Focused();
            return FocusedAsync(cancellationToken);
        }

        /// <summary>Sets the focus of the scope to what the pane shows.</summary>
        protected virtual void Focused()
        {
        }

        /// <summary>As <see cref="Focused"/>, for a pane that does it asynchronously.</summary>
        protected virtual Task FocusedAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>Names the pane and the selections its title shows, for a pane made with a title handler.</summary>
        protected virtual void ConfigureTitle(ITitleHandler titleHandler)
        {
        }

        protected virtual ITitleBuilder CreateTitleController() => new PaneNameTitleBuilder(PaneName);

        protected virtual void OnSubscribeToEvents()
        {
        }

        protected virtual void OnUnsubscribeFromEvents()
        {
        }

        /// <summary>Runs once, the first time the pane is shown.</summary>
        protected virtual void OnInitialDataLoad()
        {
        }

        protected virtual void OnShown()
        {
        }

        private void OnPaneShown(IPaneContainerViewModel<IView> pane)
        {
            if (!ReferenceEquals(pane.ViewModel, this))
                return;

            if (!isSubscribed)
            {
                isSubscribed = true;
                OnSubscribeToEvents();
            }
            // Shown is not a visibility change of a shown pane: OnShown follows here.
            isPaneVisible = true;
            Notify(nameof(IsPaneVisible));
            if (!initialDataLoaded)
            {
                initialDataLoaded = true;
                OnInitialDataLoad();
            }
            OnShown();
            RunOnUiThread(ActivateAsync);
        }

        private void OnPaneHidden(IPaneContainerViewModel<IView> pane)
        {
            if (!ReferenceEquals(pane.ViewModel, this))
                return;

            isPaneVisible = false;
            Notify(nameof(IsPaneVisible));
            if (isSubscribed)
            {
                isSubscribed = false;
                OnUnsubscribeFromEvents();
            }
            RunOnUiThread(DeactivateAsync);
        }

        // A failure of the activation surfaces on the dispatcher, as that of an event handler does.
        private static async void RunOnUiThread(Func<CancellationToken, Task> step) => await step(CancellationToken.None);
    }
}
