using System;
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
