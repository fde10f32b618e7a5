using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Panes;
using Frontend.WPF.View;

namespace Desktop.Common.Notification
{
    /// <summary>
    /// The panes shown in one perspective. A pane is created on first <see cref="Show"/> by the
    /// pane factory (null: the perspective has no panes of its own) and kept until hidden.
    /// </summary>
    public class ViewsHandler : IViewsHandler
    {
        private readonly Func<Type, IPaneViewModel> createPane;
        private readonly List<PaneContainer> shown = new List<PaneContainer>();

        public ViewsHandler(Func<Type, IPaneViewModel> createPane)
        {
            this.createPane = createPane;
        }

        public PaneEvent Shown { get; set; } = new PaneEvent();

        public PaneEvent Hidden { get; set; } = new PaneEvent();

        /// <summary>The pane that was activated last, or null.</summary>
        public IPaneContainerViewModel<IView> ActivePane { get; private set; }

        public T GetIfShown<T>() where T : class, IPaneViewModel => GetIfShown(typeof(T))?.ViewModel as T;

        public IPaneContainerViewModel<IView> GetIfShown(Type paneViewModelType)
        {
            lock (shown)
            {
                return shown.FirstOrDefault(pane => paneViewModelType.IsInstanceOfType(pane.ViewModel));
            }
        }

        public bool IsVisible<T>() where T : class, IPaneViewModel => GetIfShown(typeof(T)) != null;

        public void Show(Type paneViewModelType)
        {
            var pane = (PaneContainer) GetIfShown(paneViewModelType);
            if (pane == null)
            {
                var viewModel = createPane?.Invoke(paneViewModelType);
                if (viewModel == null)
                    return;

                pane = new PaneContainer(this, viewModel);
                lock (shown)
                {
                    shown.Add(pane);
                }
                Shown.Fire(pane);
            }
            pane.Activate();
        }

        public void Hide(Type paneViewModelType)
        {
            var pane = (PaneContainer) GetIfShown(paneViewModelType);
            if (pane == null)
                return;

            lock (shown)
            {
                shown.Remove(pane);
            }
            if (ReferenceEquals(ActivePane, pane))
                ActivePane = null;
            Hidden.Fire(pane);
        }

        public void RemoveHandlersFor(object subscriber)
        {
            Shown.RemoveHandlerFor(subscriber);
            Hidden.RemoveHandlerFor(subscriber);
        }

        public Task RemoveHandlersForAsync(object subscriber, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            RemoveHandlersFor(subscriber);
            return Task.CompletedTask;
        }

        private sealed class PaneContainer : IPaneContainerViewModel<IView>
        {
            private readonly ViewsHandler owner;

            public PaneContainer(ViewsHandler owner, IPaneViewModel viewModel)
            {
                this.owner = owner;
                ViewModel = viewModel;
            }

            public IPaneViewModel ViewModel { get; }

            public void Activate()
            {
                owner.ActivePane = this;
                _ = ViewModel.OnFocusedAsync();
            }
        }
    }
}
