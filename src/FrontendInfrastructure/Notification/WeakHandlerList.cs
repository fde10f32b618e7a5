using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// Handlers held without keeping their targets alive: a handler whose target has been
    /// collected is dropped when it would next be called. Handlers of static methods are kept.
    /// </summary>
    internal sealed class WeakHandlerList
    {
        private readonly List<Entry> entries = new List<Entry>();

        public int Count
        {
            get
            {
                lock (entries)
                {
                    return entries.Count(e => e.IsAlive);
                }
            }
        }

        public void Add(Delegate handler, object tag = null)
        {
            if (handler == null)
                return;
            lock (entries)
            {
                foreach (var single in handler.GetInvocationList())
                    entries.Add(new Entry(single, tag));
            }
        }

        public void Remove(Delegate handler)
        {
            if (handler == null)
                return;
            lock (entries)
            {
                foreach (var single in handler.GetInvocationList())
                {
                    var index = entries.FindIndex(e => e.Method == single.Method && ReferenceEquals(e.Target, single.Target));
                    if (index >= 0)
                        entries.RemoveAt(index);
                }
            }
        }

        public void RemoveTarget(object target, Func<object, bool> tagFilter)
        {
            lock (entries)
            {
                entries.RemoveAll(e => !e.IsAlive || (ReferenceEquals(e.Target, target) && tagFilter(e.Tag)));
            }
        }

        /// <summary>
        /// The live handlers (with their tags) at the time of the call; lost ones are removed and
        /// passed to <paramref name="lost"/>.
        /// </summary>
        public List<(Delegate Handler, object Tag)> Snapshot(Action<MethodInfo> lost, Func<object, bool> tagFilter = null)
        {
            var result = new List<(Delegate, object)>();
            lock (entries)
            {
                for (var i = 0; i < entries.Count; i++)
                {
                    var entry = entries[i];
                    if (tagFilter != null && !tagFilter(entry.Tag))
                        continue;
                    var handler = entry.CreateDelegate();
                    if (handler == null)
                    {
                        lost?.Invoke(entry.Method);
                        entries.RemoveAt(i--);
                        continue;
                    }
                    result.Add((handler, entry.Tag));
                }
            }
            return result;
        }

        private sealed class Entry
        {
            private readonly WeakReference weakTarget;
            private readonly Type delegateType;

            public Entry(Delegate handler, object tag)
            {
                Method = handler.Method;
                delegateType = handler.GetType();
                Tag = tag;
                if (handler.Target != null)
                    weakTarget = new WeakReference(handler.Target);
            }

            public MethodInfo Method { get; }

            public object Tag { get; }

            public object Target => weakTarget?.Target;

            public bool IsAlive => weakTarget == null || weakTarget.IsAlive;

            public Delegate CreateDelegate()
            {
                if (weakTarget == null)
                    return Delegate.CreateDelegate(delegateType, null, Method);
                var target = weakTarget.Target;
                return target == null ? null : Delegate.CreateDelegate(delegateType, target, Method);
            }
        }
    }
}
