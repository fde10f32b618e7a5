using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.MainViews
{
    /// <summary>A command that works on the panes of its perspective (e.g. the IFC viewer's zoom).</summary>
    public abstract class ViewCommandBase : DesktopCommand
    {
        protected ViewCommandBase(Mediator scope, IPerspectiveModule currentModule) : base(scope)
        {
            CurrentModule = currentModule;
        }

        public IPerspectiveModule CurrentModule { get; }

        /// <summary>Asks again whether the command can execute when a pane is shown or hidden.</summary>
        protected void RefreshCanExecuteWhenViewsChange()
        {
            CurrentModule.Views.Shown += OnViewsChanged;
            CurrentModule.Views.Hidden += OnViewsChanged;
        }

        private void OnViewsChanged(Panes.IPaneContainerViewModel<Frontend.WPF.View.IView> pane) => RaiseCanExecuteChanged();
    }
}
