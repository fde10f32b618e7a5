using System;
using System.Collections.Concurrent;

namespace Frontend.Infrastructure.Notification.Contexts
{
    /// <summary>
    /// The add, edit and delete events of all <see cref="Mediator"/> scopes that share it, per item
    /// type (<c>Mediator.Global.For&lt;T&gt;().Edited</c>).
    /// </summary>
    public sealed class GlobalMediator
    {
        private readonly ConcurrentDictionary<Type, object> events = new ConcurrentDictionary<Type, object>();

        public GlobalEntityEvents<T> For<T>() => (GlobalEntityEvents<T>) events.GetOrAdd(typeof(T), _ => new GlobalEntityEvents<T>());
    }

    public sealed class GlobalEntityEvents<T>
    {
        public MediatorEvent<T> Added { get; set; } = new MediatorEvent<T>();

        public MediatorEvent<T> Edited { get; set; } = new MediatorEvent<T>();

        public MediatorEvent<T> Deleted { get; set; } = new MediatorEvent<T>();
    }
}
