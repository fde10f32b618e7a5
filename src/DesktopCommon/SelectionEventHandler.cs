using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common
{
    /// <summary>
    /// Follows the selections of several item types in one mediator scope for its owner: the
    /// handlers added per type are called when that selection changes (not when the owner itself
    /// set it), and <see cref="FocusChangedWithNoSelectionChange"/> tells the owner when the focus
    /// moves to one of those types while their selection stays as it was.
    /// </summary>
    public class SelectionEventHandler
    {
        private readonly Mediator scope;
        private readonly Type owner;
        private readonly List<Type> focusTypes;
        private readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

        /// <param name="scope">The mediator scope whose selections are followed.</param>
        /// <param name="owner">The type of the one that follows; focus moving to it is not reported.</param>
        /// <param name="focusTypes">Item types whose focus changes are reported besides those with handlers.</param>
        public SelectionEventHandler(Mediator scope, Type owner, List<Type> focusTypes)
        {
            this.scope = scope;
            this.owner = owner;
            this.focusTypes = focusTypes ?? new List<Type>();
            FocusChangedWithNoSelectionChange = new WeakEvent<Type>();
            scope.Focus.Changed += OnFocusChanged;
        }

        /// <summary>
        /// Fired with the newly focused item type.
        /// </summary>
        public WeakEvent<Type> FocusChangedWithNoSelectionChange { get; set; }

        public void Add<T>(Action<List<T>> handler)
        {
            if (!handlers.TryGetValue(typeof(T), out var list))
            {
                list = new List<Delegate>();
                handlers.Add(typeof(T), list);
            }
            list.Add(handler);
            scope.For<T>().Selection.Changed.After.AddHandler(handler);
        }

        public void RemoveAllHandlersFor<T>()
        {
            if (!handlers.TryGetValue(typeof(T), out var list))
                return;
            var after = scope.For<T>().Selection.Changed.After;
            foreach (var handler in list.Cast<Action<List<T>>>())
                after.RemoveHandler(handler);
            handlers.Remove(typeof(T));
        }

        private void OnFocusChanged(FocusChangedEventArgs args)
        {
            if (args.EntityType == null || args.EntityType == args.PreviousEntityType || args.PaneViewModelType == owner)
                return;
            if (handlers.ContainsKey(args.EntityType) || focusTypes.Contains(args.EntityType))
                FocusChangedWithNoSelectionChange?.Fire(args.EntityType);
        }
    }
}
