using System;
using Desktop.Common.Panes;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;

namespace Desktop.Common.Notification
{
    /// <summary>A pane was shown or hidden; handlers are held weakly and can be removed by subscriber.</summary>
    public sealed class PaneEvent : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Action<IPaneContainerViewModel<IView>> handler) => handlers.Add(handler);

        public void RemoveHandler(Action<IPaneContainerViewModel<IView>> handler) => handlers.Remove(handler);

        public void RemoveHandlerFor(object subscriber) => handlers.RemoveTarget(subscriber, _ => true);

        public void Fire(IPaneContainerViewModel<IView> pane)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
                ((Action<IPaneContainerViewModel<IView>>) handler)(pane);
        }

        public static PaneEvent operator +(PaneEvent paneEvent, Action<IPaneContainerViewModel<IView>> handler)
        {
            paneEvent.AddHandler(handler);
            return paneEvent;
        }

        public static PaneEvent operator -(PaneEvent paneEvent, Action<IPaneContainerViewModel<IView>> handler)
        {
            paneEvent.RemoveHandler(handler);
            return paneEvent;
        }
    }
}
