using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Infrastructure.Notification
{
    /// <summary>
    /// The handlers of a weak event. A handler's target is held weakly, so subscribing does not
    /// keep the subscriber alive; handlers of collected targets are dropped.
    /// </summary>
    public abstract class WeakEventBase
    {
        private readonly List<(WeakReference target, MethodInfo method)> handlers = new List<(WeakReference, MethodInfo)>();
        private readonly object gate = new object();

        protected void Add(Delegate handler)
        {
            if (handler == null)
                return;

            // A lambda's closure is referenced by nothing but the handler, so it is held strongly;
            // only real subscribers are held weakly.
            var target = handler.Target;
            var holdStrongly = target != null && target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false);
            lock (gate)
                handlers.Add((target == null ? null : holdStrongly ? new StrongReference(target) : new WeakReference(target), handler.Method));
        }

        protected void Remove(Delegate handler)
        {
            if (handler == null)
                return;

            lock (gate)
            {
                var index = handlers.FindIndex(h => h.method == handler.Method && ReferenceEquals(h.target?.Target, handler.Target));
                if (index >= 0)
                    handlers.RemoveAt(index);
            }
        }

        private sealed class StrongReference : WeakReference
        {
            private readonly object target;

            public StrongReference(object target)
                : base(target)
            {
                this.target = target;
            }

            public override bool IsAlive => true;

            public override object Target
            {
                get => target;
                set => throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Calls each live handler with the arguments, in the order they subscribed.
        /// </summary>
        protected void Invoke(params object[] arguments)
        {
            List<(WeakReference target, MethodInfo method)> current;
            lock (gate)
            {
                handlers.RemoveAll(h => h.target != null && !h.target.IsAlive);
                current = handlers.ToList();
            }

            foreach (var (target, method) in current)
            {
                var instance = target?.Target;
                if (target != null && instance == null)
                    continue;

                try
                {
                    method.Invoke(instance, arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    /// <summary>
    /// A weak event without arguments: <c>Changed += OnChanged; Changed.Fire();</c>
    /// </summary>
    public sealed class WeakEvent : WeakEventBase
    {
        public void AddHandler(Action handler) => Add(handler);

        public void RemoveHandler(Action handler) => Remove(handler);

        public void Fire() => Invoke();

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

    public sealed class WeakEvent<T> : WeakEventBase
    {
        public void AddHandler(Action<T> handler) => Add(handler);

        public void RemoveHandler(Action<T> handler) => Remove(handler);

        public void Fire(T argument) => Invoke(argument);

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

    public sealed class WeakEvent<T1, T2> : WeakEventBase
    {
        public void AddHandler(Action<T1, T2> handler) => Add(handler);

        public void RemoveHandler(Action<T1, T2> handler) => Remove(handler);

        public void Fire(T1 first, T2 second) => Invoke(first, second);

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
}
