using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// IMessenger over weakly held handlers. A message reaches every subscription whose type the
    /// message is an instance of, in the order of subscription. GlobalMessenger is the
    /// application-wide one.
    /// </summary>
    public sealed class Messenger : WeakEventBase, IMessenger
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public static IMessenger GlobalMessenger { get; } = new Messenger();

        public override int NumberOfSubscribers => handlers.Count;

        public void SubscribeTo<T>(Action<T> handler) => handlers.Add(handler, typeof(T));

        public void SubscribeTo<T>(Func<T, CancellationToken, Task> handler) => handlers.Add(handler, typeof(T));

        public void UnsubscribeFrom<T>(object subscriber) => handlers.RemoveTarget(subscriber, tag => (Type) tag == typeof(T));

        public void Publish<T>(T message)
        {
            foreach (var task in Deliver(message, CancellationToken.None))
                task.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        public void PublishSynchronously<T>(T message)
        {
            Task.WhenAll(Deliver(message, CancellationToken.None)).GetAwaiter().GetResult();
        }

        public async Task PublishAsync<T>(T message, CancellationToken cancellationToken)
        {
            foreach (var (handler, _) in Handlers(message))
            {
                cancellationToken.ThrowIfCancellationRequested();
                var task = Invoke(handler, message, cancellationToken);
                if (task != null)
                    await task;
            }
        }

        /// <summary>
        /// Calls each handler in turn and returns the tasks of the asynchronous ones.
        /// </summary>
        private List<Task> Deliver<T>(T message, CancellationToken cancellationToken)
        {
            return Handlers(message)
                .Select(h => Invoke(h.Handler, message, cancellationToken))
                .Where(task => task != null)
                .ToList();
        }

        private List<(Delegate Handler, object Tag)> Handlers<T>(T message)
        {
            var messageType = message?.GetType() ?? typeof(T);
            return handlers.Snapshot(m => LogLostMethodCall(m), tag => ((Type) tag).IsAssignableFrom(messageType));
        }

        private static Task Invoke(Delegate handler, object message, CancellationToken cancellationToken)
        {
            var parameters = handler.Method.GetParameters();
            if (parameters.Length == 2)
                return (Task) handler.DynamicInvoke(message, cancellationToken);
            handler.DynamicInvoke(message);
            return null;
        }
    }
}
