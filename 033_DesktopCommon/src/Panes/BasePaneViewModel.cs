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

        /// <summary>The selection and focus scope of the pane's perspective.</summary>
        public Mediator Scope { get; }

        public IPerspectiveModule CurrentPerspective { get; }

        IView IPaneViewModel.View => View;

        public Title Title => TitleController.Title;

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

        public virtual Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);

        public virtual bool CanFocus() => true;

        public Task OnFocusedAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (CanFocus())
                Focused();
            return Task.CompletedTask;
        }

        /// <summary>Sets the focus of the scope to what the pane shows.</summary>
        protected abstract void Focused();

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
        }
    }
}
