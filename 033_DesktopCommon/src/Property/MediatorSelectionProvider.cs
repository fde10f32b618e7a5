using System;
using System.Collections.Generic;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The selection of <typeparamref name="T"/> in a mediator scope, handed on once
    /// <see cref="Initialize"/> has subscribed to it.
    /// </summary>
    public class MediatorSelectionProvider<T> : IPropertyPaneSelectionProvider<T>
    {
        private readonly Mediator scope;

        public MediatorSelectionProvider(Mediator scope)
        {
            this.scope = scope;
        }

        public event Action<IList<T>> SelectionChanged;

        public void Initialize()
        {
            scope.For<T>().Selection.Changed.After += OnSelectionChanged;
        }

        /// <summary>An initialized provider of the selection of <paramref name="itemType"/>, for callers that know the type only at run time.</summary>
        internal static object CreateFor(Type itemType, Mediator scope)
        {
            var provider = Activator.CreateInstance(typeof(MediatorSelectionProvider<>).MakeGenericType(itemType), scope);
            provider.GetType().GetMethod(nameof(Initialize)).Invoke(provider, null);
            return provider;
        }

        private void OnSelectionChanged(List<T> selection)
        {
            SelectionChanged?.Invoke(selection);
        }
    }
}
