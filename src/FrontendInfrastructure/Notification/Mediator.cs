using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Notification.Contexts;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>
    /// The selection and edit scope of a perspective or a dialog: for each item type it keeps the
    /// selection and raises the selection, highlight, add, edit and delete events; it also knows
    /// which pane (and which item type) has the focus. Add, edit and delete events are passed on to
    /// the <see cref="GlobalMediator"/>, so caches hear of changes made in any scope.
    /// </summary>
    public class Mediator
    {
        private static readonly ConcurrentDictionary<Type, Type> LastPaneViewModelTypes = new ConcurrentDictionary<Type, Type>();

        private readonly ConcurrentDictionary<Type, MediatorEntityScope> scopes = new ConcurrentDictionary<Type, MediatorEntityScope>();

        public Mediator(string name)
            : this(name, NullViewModelTypeMapper.Instance, Global)
        {
        }

        public Mediator(string name, IViewModelTypeMapper viewModelTypeMapper, GlobalMediator globalMediator)
        {
            Name = name;
            ViewModelTypeMapper = viewModelTypeMapper ?? NullViewModelTypeMapper.Instance;
            GlobalMediator = globalMediator ?? Global;
            Focus = new MediatorFocus(this);
        }

        /// <summary>The add, edit and delete events of all scopes.</summary>
        public static GlobalMediator Global { get; } = new GlobalMediator();

        public string Name { get; }

        public IViewModelTypeMapper ViewModelTypeMapper { get; }

        public GlobalMediator GlobalMediator { get; }

        public MediatorFocus Focus { get; }

        public MediatorEntityScope<T> For<T>() =>
            (MediatorEntityScope<T>) scopes.GetOrAdd(typeof(T), _ => new MediatorEntityScope<T>(GlobalMediator));

        public MediatorEntityScope For(Type entityType) =>
            scopes.GetOrAdd(entityType, type => (MediatorEntityScope) Activator.CreateInstance(
                typeof(MediatorEntityScope<>).MakeGenericType(type),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public,
                null, new object[] { GlobalMediator }, null));

        /// <summary>
        /// The pane view model that last had the focus for items of <paramref name="entityType"/>
        /// in any scope, or null.
        /// </summary>
        public static Type GetPaneViewModelType(Type entityType) =>
            entityType != null && LastPaneViewModelTypes.TryGetValue(entityType, out var paneType) ? paneType : null;

        internal static void RememberPaneViewModelType(Type paneViewModelType, Type entityType)
        {
            if (paneViewModelType != null && entityType != null)
                LastPaneViewModelTypes[entityType] = paneViewModelType;
        }

        /// <summary>Removes every handler of <paramref name="subscriber"/> from this scope's events.</summary>
        public void RemoveAllHandlersFor(object subscriber)
        {
            Focus.Changed.RemoveHandlerFor(subscriber);
            foreach (var scope in scopes.Values)
                scope.RemoveHandlersFor(subscriber);
        }

        public Task RemoveAllHandlersForAsync(object subscriber, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            RemoveAllHandlersFor(subscriber);
            return Task.CompletedTask;
        }

        /// <summary>Empties every selection of this scope (the selection handlers hear of it).</summary>
        public async Task ClearAsync(CancellationToken cancellationToken = default)
        {
            foreach (var scope in scopes.Values.ToList())
                await scope.ClearSelectionAsync(cancellationToken);
        }

        public override string ToString() => Name;
    }

    /// <summary>The selection and the add, edit and delete events of one item type in a <see cref="Mediator"/>.</summary>
    public abstract class MediatorEntityScope
    {
        public abstract Type EntityType { get; }

        public MediatorSelection Selection => SelectionCore;

        protected abstract MediatorSelection SelectionCore { get; }

        public abstract void RemoveHandlersFor(object subscriber);

        internal abstract Task ClearSelectionAsync(CancellationToken cancellationToken);
    }

    public sealed class MediatorEntityScope<T> : MediatorEntityScope
    {
        internal MediatorEntityScope(GlobalMediator globalMediator)
        {
            var global = (globalMediator ?? Mediator.Global).For<T>();
            Selection = new MediatorSelection<T>();
            Add = new MediatorOperation<T>(global.Added);
            Edit = new MediatorOperation<T>(global.Edited);
            Delete = new MediatorOperation<T>(global.Deleted);
        }

        public override Type EntityType => typeof(T);

        public new MediatorSelection<T> Selection { get; }

        protected override MediatorSelection SelectionCore => Selection;

        public MediatorOperation<T> Add { get; }

        public MediatorOperation<T> Edit { get; }

        public MediatorOperation<T> Delete { get; }

        public override void RemoveHandlersFor(object subscriber)
        {
            Selection.RemoveHandlersFor(subscriber);
            Add.RemoveHandlersFor(subscriber);
            Edit.RemoveHandlersFor(subscriber);
            Delete.RemoveHandlersFor(subscriber);
        }

        internal override Task ClearSelectionAsync(CancellationToken cancellationToken) =>
            Selection.SetAsync(Array.Empty<T>(), cancellationToken);
    }

    /// <summary>The event raised after something happened (<c>Selection.Changed.After</c>).</summary>
    public sealed class MediatorStage<T>
    {
        public MediatorEvent<T> After { get; set; } = new MediatorEvent<T>();

        public void FireAfter(IEnumerable<T> items) => After.Fire(items);

        public void FireAfter(T item) => After.Fire(new[] { item });
    }

    public abstract class MediatorSelection
    {
        /// <summary>The selected items.</summary>
        public IReadOnlyList<object> Get() => GetItems();

        protected abstract IReadOnlyList<object> GetItems();
    }

    /// <summary>The selected items of one type; setting it raises <c>Changed.After</c>.</summary>
    public sealed class MediatorSelection<T> : MediatorSelection
    {
        private readonly object gate = new object();
        private List<T> items = new List<T>();

        public MediatorStage<T> Changed { get; } = new MediatorStage<T>();

        /// <summary>Items shown with emphasis without changing the selection.</summary>
        public MediatorStage<T> Highlight { get; } = new MediatorStage<T>();

        public new IReadOnlyList<T> Get()
        {
            lock (gate)
            {
                return items.ToList();
            }
        }

        protected override IReadOnlyList<object> GetItems() => Get().Cast<object>().ToList();

        public void Set(T item) => Set(new[] { item });

        public void Set(IEnumerable<T> newItems) => SetFor(null, newItems);

        /// <summary>Sets the selection; the handlers of <paramref name="source"/> (an object or its type) are not called.</summary>
        public void SetFor(object source, IEnumerable<T> newItems)
        {
            Change(newItems);
            Changed.After.Fire(Get(), source);
        }

        public void Clear() => Set(Array.Empty<T>());

        public Task SetAsync(T item, CancellationToken cancellationToken = default) =>
            SetAsync(new[] { item }, null, cancellationToken);

        public Task SetAsync(IEnumerable<T> newItems, CancellationToken cancellationToken = default) =>
            SetAsync(newItems, null, cancellationToken);

        public Task SetAsync(IEnumerable<T> newItems, object source, CancellationToken cancellationToken = default)
        {
            Change(newItems);
            return Changed.After.FireAsync(Get(), source, cancellationToken);
        }

        internal void RemoveHandlersFor(object subscriber)
        {
            Changed.After.RemoveHandlerFor(subscriber);
            Highlight.After.RemoveHandlerFor(subscriber);
        }

        private void Change(IEnumerable<T> newItems)
        {
            lock (gate)
            {
                items = newItems?.Where(i => i != null).ToList() ?? new List<T>();
            }
        }
    }

    /// <summary>
    /// Add, edit or delete of items of one type: runs the save and, when it succeeds, raises
    /// <see cref="After"/> with the items.
    /// </summary>
    public sealed class MediatorOperation<T>
    {
        internal MediatorOperation(MediatorEvent<T> globalEvent)
        {
            After = new MediatorEvent<T>(globalEvent);
        }

        public MediatorEvent<T> After { get; set; }

        /// <summary>Saves the item; true (and <see cref="After"/> raised) if the save succeeded.</summary>
        public bool Execute(T item, Func<T, bool> save, object source = null) => Execute(new[] { item }, save, source);

        /// <summary>
        /// Saves the items one by one and stops at the first that fails; <see cref="After"/> is raised
        /// for the saved ones. True if all were saved.
        /// </summary>
        public bool Execute(IEnumerable<T> items, Func<T, bool> save, object source = null)
        {
            var saved = new List<T>();
            var allSaved = true;
            foreach (var item in items)
            {
                if (!save(item))
                {
                    allSaved = false;
                    break;
                }
                saved.Add(item);
            }
            if (saved.Count > 0)
                After.Fire(saved, source);
            return allSaved;
        }

        /// <summary>Saves all items at once; true (and <see cref="After"/> raised) if the save succeeded.</summary>
        public bool ExecuteMany(IEnumerable<T> items, Func<IEnumerable<T>, bool> save, object source = null)
        {
            var list = items.ToList();
            if (!save(list))
                return false;
            After.Fire(list, source);
            return true;
        }

        public void FireAfter(T item) => After.Fire(new[] { item });

        public void FireAfter(IEnumerable<T> items) => After.Fire(items);

        public Task FireAfterAsync(IEnumerable<T> items, CancellationToken cancellationToken = default) =>
            After.FireAsync(items, cancellationToken);

        /// <summary>Tells the handlers that the item went through this operation (e.g. was deleted).</summary>
        public Task NotifyAsync(T item, CancellationToken cancellationToken = default) =>
            After.FireAsync(new[] { item }, cancellationToken);

        /// <summary>
        /// Opens the operation before saving; <see cref="MediatorOperationScope{T}.CompleteAsync(IEnumerable{T}, CancellationToken)"/>
        /// raises <see cref="After"/>, an operation disposed without completing raises nothing.
        /// </summary>
        public Task<MediatorOperationScope<T>> BeginAsync(T item, CancellationToken cancellationToken = default) =>
            BeginAsync(new[] { item }, null, cancellationToken);

        public Task<MediatorOperationScope<T>> BeginAsync(IEnumerable<T> items, CancellationToken cancellationToken = default) =>
            BeginAsync(items, null, cancellationToken);

        public Task<MediatorOperationScope<T>> BeginAsync(IEnumerable<T> items, object source, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(new MediatorOperationScope<T>(this, items, source));
        }

        public void RemoveHandlersFor(object subscriber) => After.RemoveHandlerFor(subscriber);
    }

    public sealed class MediatorOperationScope<T> : IDisposable
    {
        private readonly MediatorOperation<T> operation;
        private readonly object source;

        internal MediatorOperationScope(MediatorOperation<T> operation, IEnumerable<T> items, object source)
        {
            this.operation = operation;
            this.source = source;
            Items = items?.ToList() ?? new List<T>();
        }

        /// <summary>The items the operation was opened for.</summary>
        public IReadOnlyList<T> Items { get; }

        public bool IsCompleted { get; private set; }

        public Task CompleteAsync(T item, CancellationToken cancellationToken = default) =>
            CompleteAsync(new[] { item }, cancellationToken);

        public async Task CompleteAsync(IEnumerable<T> items, CancellationToken cancellationToken = default)
        {
            IsCompleted = true;
            await operation.After.FireAsync(items, source, cancellationToken);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Which pane, showing which item type, has the focus.</summary>
    public sealed class MediatorFocus
    {
        private readonly Mediator mediator;
        private readonly List<(Type Pane, Type Entity)> history = new List<(Type, Type)>();

        internal MediatorFocus(Mediator mediator)
        {
            this.mediator = mediator;
        }

        public Type FocusedEntityType { get; private set; }

        public Type FocusedPaneViewModelType { get; private set; }

        public FocusChangedEvent Changed { get; set; } = new FocusChangedEvent();

        public Type GetFocusedEntityType() => FocusedEntityType;

        public Type GetFocusedPaneViewModelType() => FocusedPaneViewModelType;

        /// <summary>
        /// The item type of the most recently focused pane for which <paramref name="predicate"/>
        /// (pane view model type, item type) holds, or null.
        /// </summary>
        public Type FindFocusedEntityType(Func<Type, Type, bool> predicate)
        {
            lock (history)
            {
                return history.Where(h => predicate(h.Pane, h.Entity)).Select(h => h.Entity).FirstOrDefault();
            }
        }

        public void Set<TPaneViewModel>() => Set(typeof(TPaneViewModel), null);

        public void Set<TPaneViewModel, TEntity>() => Set(typeof(TPaneViewModel), typeof(TEntity));

        /// <summary>
        /// Gives the focus to a pane and item type. Without a pane, the view model type mapper or
        /// the pane last focused for that item type names it.
        /// </summary>
        public void Set(Type paneViewModelType, Type entityType)
        {
            var args = Change(paneViewModelType, entityType);
            if (args != null)
                Changed.Fire(args);
        }

        public Task SetAsync<TPaneViewModel, TEntity>(CancellationToken cancellationToken = default) =>
            SetAsync(typeof(TPaneViewModel), typeof(TEntity), cancellationToken);

        public Task SetAsync(Type entityType, object paneViewModel, CancellationToken cancellationToken = default) =>
            SetAsync(paneViewModel?.GetType(), entityType, cancellationToken);

        public Task SetAsync(Type paneViewModelType, Type entityType, CancellationToken cancellationToken = default)
        {
            var args = Change(paneViewModelType, entityType);
            return args == null ? Task.CompletedTask : Changed.FireAsync(args, cancellationToken);
        }

        private FocusChangedEventArgs Change(Type paneViewModelType, Type entityType)
        {
            paneViewModelType ??= mediator.ViewModelTypeMapper.GetViewModelType(entityType) ?? Mediator.GetPaneViewModelType(entityType);
            if (paneViewModelType == FocusedPaneViewModelType && entityType == FocusedEntityType)
                return null;

            var args = new FocusChangedEventArgs(FocusedPaneViewModelType, FocusedEntityType, paneViewModelType, entityType);
            FocusedPaneViewModelType = paneViewModelType;
            FocusedEntityType = entityType;
            lock (history)
            {
                history.RemoveAll(h => h.Pane == paneViewModelType);
                history.Insert(0, (paneViewModelType, entityType));
            }
            Mediator.RememberPaneViewModelType(paneViewModelType, entityType);
            return args;
        }
    }

    public sealed class FocusChangedEventArgs : EventArgs
    {
        public FocusChangedEventArgs(Type previousPaneViewModelType, Type previousEntityType, Type paneViewModelType, Type entityType)
        {
            PreviousPaneViewModelType = previousPaneViewModelType;
            PreviousEntityType = previousEntityType;
            PaneViewModelType = paneViewModelType;
            EntityType = entityType;
        }

        public Type PreviousPaneViewModelType { get; }

        public Type PreviousEntityType { get; }

        public Type PaneViewModelType { get; }

        /// <summary>The item type that now has the focus.</summary>
        public Type EntityType { get; }
    }

    /// <summary>The focus-changed event; handlers may be asynchronous and are held weakly.</summary>
    public sealed class FocusChangedEvent : WeakEventBase
    {
        private readonly WeakHandlerList handlers = new WeakHandlerList();

        public override int NumberOfSubscribers => handlers.Count;

        public void RemoveHandlerFor(object subscriber) => handlers.RemoveTarget(subscriber, _ => true);

        internal void Fire(FocusChangedEventArgs args)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                if (handler is Func<FocusChangedEventArgs, CancellationToken, Task> asyncHandler)
                    _ = asyncHandler(args, CancellationToken.None);
                else
                    ((Action<FocusChangedEventArgs>) handler)(args);
            }
        }

        internal async Task FireAsync(FocusChangedEventArgs args, CancellationToken cancellationToken)
        {
            foreach (var (handler, _) in handlers.Snapshot(m => LogLostMethodCall(m)))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (handler is Func<FocusChangedEventArgs, CancellationToken, Task> asyncHandler)
                    await asyncHandler(args, cancellationToken);
                else
                    ((Action<FocusChangedEventArgs>) handler)(args);
            }
        }

        public static FocusChangedEvent operator +(FocusChangedEvent focusEvent, Action<FocusChangedEventArgs> handler)
        {
            focusEvent.handlers.Add(handler);
            return focusEvent;
        }

        public static FocusChangedEvent operator +(FocusChangedEvent focusEvent, Func<FocusChangedEventArgs, CancellationToken, Task> handler)
        {
            focusEvent.handlers.Add(handler);
            return focusEvent;
        }

        public static FocusChangedEvent operator -(FocusChangedEvent focusEvent, Action<FocusChangedEventArgs> handler)
        {
            focusEvent.handlers.Remove(handler);
            return focusEvent;
        }

        public static FocusChangedEvent operator -(FocusChangedEvent focusEvent, Func<FocusChangedEventArgs, CancellationToken, Task> handler)
        {
            focusEvent.handlers.Remove(handler);
            return focusEvent;
        }
    }
}
