using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// An event of a <see cref="Mediator"/> about a set of items (selection changed, items edited,
    /// added, deleted, highlighted). Handlers take the items as a list (IList, IReadOnlyCollection
    /// and IEnumerable handlers fit) and may be asynchronous. Handlers are held weakly.
    /// </summary>
    public sealed class MediatorEvent<T> : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();
        private readonly MediatorEvent<T> forwardTo;

        public MediatorEvent()
        {
        }

        /// <param name="forwardTo">An event (of the global mediator) that is fired after this one.</param>
        internal MediatorEvent(MediatorEvent<T> forwardTo)
        {
            this.forwardTo = forwardTo;
        }

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Action<List<T>> handler) => handlers.Add(handler);

        public void AddHandler(Func<List<T>, CancellationToken, Task> handler) => handlers.Add(handler);

        public void RemoveHandler(Action<List<T>> handler) => handlers.Remove(handler);

        public void RemoveHandler(Func<List<T>, CancellationToken, Task> handler) => handlers.Remove(handler);

        /// <summary>Removes every handler whose target is <paramref name="subscriber"/>.</summary>
        public void RemoveHandlerFor(object subscriber) => handlers.RemoveTarget(subscriber, _ => true);

        /// <summary>
        /// Calls the handlers with the items; asynchronous handlers are started and not awaited.
        /// </summary>
        public void Fire(IEnumerable<T> items) => Fire(items, null);

        internal void Fire(IEnumerable<T> items, object source)
        {
            var list = items?.ToList() ?? new List<T>();
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                if (IsFrom(handler.Target, source))
                    continue;
                if (handler is Func<List<T>, CancellationToken, Task> asyncHandler)
                    _ = asyncHandler(new List<T>(list), CancellationToken.None);
                else
                    ((Action<List<T>>) handler)(new List<T>(list));
            }
            forwardTo?.Fire(list, source);
        }

        public Task FireAsync(IEnumerable<T> items, CancellationToken cancellationToken = default) =>
            FireAsync(items, null, cancellationToken);

        /// <summary>
        /// Calls the handlers one after another with the items; the handlers of
        /// <paramref name="source"/> (the one who caused the change) are not called.
        /// </summary>
        internal async Task FireAsync(IEnumerable<T> items, object source, CancellationToken cancellationToken)
        {
            var list = items?.ToList() ?? new List<T>();
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (IsFrom(handler.Target, source))
                    continue;
                if (handler is Func<List<T>, CancellationToken, Task> asyncHandler)
                    await asyncHandler(new List<T>(list), cancellationToken);
                else
                    ((Action<List<T>>) handler)(new List<T>(list));
            }
            if (forwardTo != null)
                await forwardTo.FireAsync(list, source, cancellationToken);
        }

        /// <summary>
        /// A source is the subscriber that caused the change, or its type.
        /// </summary>
        internal static bool IsFrom(object handlerTarget, object source) =>
            source != null && handlerTarget != null &&
            (ReferenceEquals(handlerTarget, source) || (source is Type type && handlerTarget.GetType() == type));

        public static MediatorEvent<T> operator +(MediatorEvent<T> mediatorEvent, Action<List<T>> handler)
        {
            mediatorEvent.AddHandler(handler);
            return mediatorEvent;
        }

        public static MediatorEvent<T> operator +(MediatorEvent<T> mediatorEvent, Func<List<T>, CancellationToken, Task> handler)
        {
            mediatorEvent.AddHandler(handler);
            return mediatorEvent;
        }

        public static MediatorEvent<T> operator -(MediatorEvent<T> mediatorEvent, Action<List<T>> handler)
        {
            mediatorEvent.RemoveHandler(handler);
            return mediatorEvent;
        }

        public static MediatorEvent<T> operator -(MediatorEvent<T> mediatorEvent, Func<List<T>, CancellationToken, Task> handler)
        {
            mediatorEvent.RemoveHandler(handler);
            return mediatorEvent;
        }
    }
}
