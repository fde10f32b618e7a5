using System;
using System.Threading;
using System.Threading.Tasks;
using Frontend.WPF.PropertyChanged;
using Frontend.WPF.ViewModel;

namespace Frontend.WPF.ViewModels
{
    /// <summary>
    /// The base of view models shown in dialogs: it carries the dialog result and lets the view
    /// model close its window (through the handlers the dialog code adds).
    /// </summary>
    public abstract class ViewModel : PropertyChangedImpl, IViewModelBase
    {
        private Action closeHandlers;
        private bool initializingDone;

        public bool DialogResult { get; set; }

        public bool IsInitialized { get; protected set; } = true;

        public bool IsClosing { get; private set; }

        public virtual bool CanClose() => true;

        /// <summary>
        /// Adds an action run when the view model closes.
        /// </summary>
        public void LegacyAddCloseHandler(Action onClose)
        {
            closeHandlers += onClose;
        }

        /// <summary>
        /// Runs the close handlers once, unless CanClose vetoes it.
        /// </summary>
        public virtual void Close()
        {
            if (IsClosing || !CanClose())
                return;
            IsClosing = true;
            var handlers = closeHandlers;
            closeHandlers = null;
            handlers?.Invoke();
        }

        /// <summary>
        /// The view model is shown: the first time it initializes (<see cref="OnInitializing"/>),
        /// then it activates.
        /// </summary>
        public async Task ActivateAsync(CancellationToken cancellationToken = default)
        {
            if (!initializingDone)
            {
                initializingDone = true;
                OnInitializing();
            }

            await OnActivatingAsync(cancellationToken);
        }

        /// <summary>The view model is no longer shown.</summary>
        public Task DeactivateAsync(CancellationToken cancellationToken = default) => OnDeactivatingAsync(cancellationToken);

        protected Task InvokeOnClosingAsync(CancellationToken cancellationToken) => OnClosingAsync(cancellationToken);

        protected virtual void OnInitializing()
        {
        }

        protected virtual Task OnActivatingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        protected virtual Task OnDeactivatingAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        protected virtual Task OnClosingAsync(CancellationToken cancellationToken) => Task.CompletedTask;
    }

    /// <summary>
    /// A dialog view model that owns its view.
    /// </summary>
    public abstract class ViewModel<TView> : ViewModel, IViewModelBase<TView> where TView : Frontend.WPF.View.IView
    {
        protected ViewModel(TView view)
        {
            View = view;
            if (view != null)
                view.DataContext = this;
        }

        public TView View { get; }
    }
}
