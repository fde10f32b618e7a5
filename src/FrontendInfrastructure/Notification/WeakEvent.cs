using System;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// An event that does not keep its subscribers alive.
    /// </summary>
    public class WeakEvent : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Action handler) => handlers.Add(handler);

        public void RemoveHandler(Action handler) => handlers.Remove(handler);

        public void Fire()
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
                ((Action) handler)();
        }

        public static WeakEvent operator +(WeakEvent weakEvent, Action handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static WeakEvent operator -(WeakEvent weakEvent, Action handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }
    }

    /// <summary>
    /// An event with one argument that does not keep its subscribers alive.
    /// </summary>
    public class WeakEvent<T> : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Action<T> handler) => handlers.Add(handler);

        public void RemoveHandler(Action<T> handler) => handlers.Remove(handler);

        public void Fire(T argument)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
                ((Action<T>) handler)(argument);
        }

        public static WeakEvent<T> operator +(WeakEvent<T> weakEvent, Action<T> handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static WeakEvent<T> operator -(WeakEvent<T> weakEvent, Action<T> handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }
    }

    /// <summary>
    /// An event with two arguments that does not keep its subscribers alive.
    /// </summary>
    public class WeakEvent<T1, T2> : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Action<T1, T2> handler) => handlers.Add(handler);

        public void RemoveHandler(Action<T1, T2> handler) => handlers.Remove(handler);

        public void Fire(T1 argument1, T2 argument2)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
                ((Action<T1, T2>) handler)(argument1, argument2);
        }

        public static WeakEvent<T1, T2> operator +(WeakEvent<T1, T2> weakEvent, Action<T1, T2> handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static WeakEvent<T1, T2> operator -(WeakEvent<T1, T2> weakEvent, Action<T1, T2> handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }
    }

    /// <summary>
    /// A weak event whose handlers may be asynchronous; FireAsync awaits them one after another.
    /// </summary>
    public class AsyncWeakEvent<T> : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Func<T, CancellationToken, Task> handler) => handlers.Add(handler);

        public void AddHandler(Action<T> handler) => handlers.Add(handler);

        public void RemoveHandler(Func<T, CancellationToken, Task> handler) => handlers.Remove(handler);

        public void RemoveHandler(Action<T> handler) => handlers.Remove(handler);

        public async Task FireAsync(T argument, CancellationToken cancellationToken = default)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (handler is Func<T, CancellationToken, Task> asyncHandler)
                    await asyncHandler(argument, cancellationToken);
                else
                    ((Action<T>) handler)(argument);
            }
        }

        public static AsyncWeakEvent<T> operator +(AsyncWeakEvent<T> weakEvent, Func<T, CancellationToken, Task> handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static AsyncWeakEvent<T> operator +(AsyncWeakEvent<T> weakEvent, Action<T> handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static AsyncWeakEvent<T> operator -(AsyncWeakEvent<T> weakEvent, Func<T, CancellationToken, Task> handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }

        public static AsyncWeakEvent<T> operator -(AsyncWeakEvent<T> weakEvent, Action<T> handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }
    }

    /// <summary>
    /// A weak event with two arguments whose handlers may be asynchronous.
    /// </summary>
    public class AsyncWeakEvent<T1, T2> : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void AddHandler(Func<T1, T2, CancellationToken, Task> handler) => handlers.Add(handler);

        public void RemoveHandler(Func<T1, T2, CancellationToken, Task> handler) => handlers.Remove(handler);

        public async Task FireAsync(T1 argument1, T2 argument2, CancellationToken cancellationToken = default)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                await ((Func<T1, T2, CancellationToken, Task>) handler)(argument1, argument2, cancellationToken);
            }
        }

        public static AsyncWeakEvent<T1, T2> operator +(AsyncWeakEvent<T1, T2> weakEvent, Func<T1, T2, CancellationToken, Task> handler)
        {
            weakEvent.AddHandler(handler);
            return weakEvent;
        }

        public static AsyncWeakEvent<T1, T2> operator -(AsyncWeakEvent<T1, T2> weakEvent, Func<T1, T2, CancellationToken, Task> handler)
        {
            weakEvent.RemoveHandler(handler);
            return weakEvent;
        }
    }
}
