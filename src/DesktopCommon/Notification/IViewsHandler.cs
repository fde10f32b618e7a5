using System;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Panes;
using Frontend.WPF.View;

namespace Desktop.Common.Notification
{
    /// <summary>The panes shown in a perspective: shows them by type and tells when one is shown or hidden.</summary>
    public interface IViewsHandler
    {
        PaneEvent Shown { get; set; }

        PaneEvent Hidden { get; set; }

        /// <summary>The view model of the shown pane of that type, or null.</summary>
        T GetIfShown<T>() where T : class, IPaneViewModel;

        /// <summary>The container of the shown pane of that view model type, or null.</summary>
        IPaneContainerViewModel<IView> GetIfShown(Type paneViewModelType);

        bool IsVisible<T>() where T : class, IPaneViewModel;

        /// <summary>Shows (creating it if needed) and activates the pane of that view model type.</summary>
        void Show(Type paneViewModelType);

        /// <summary>Hides the pane of that view model type if it is shown (the docking layout closed it).</summary>
        void Hide(Type paneViewModelType);

        void RemoveHandlersFor(object subscriber);

        Task RemoveHandlersForAsync(object subscriber, CancellationToken cancellationToken = default);
    }
}
