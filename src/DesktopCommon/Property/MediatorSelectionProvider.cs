using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The selection of <typeparamref name="T"/> in a mediator scope, handed on once
    /// <see cref="Initialize"/> has subscribed to it, with the scope's edits of such items made
    /// elsewhere (<see cref="AfterEdit"/>; edits this provider is named the source of are not
    /// handed back). The scope raises nothing before an edit or delete, so
    /// <see cref="BeforeEdit"/> and <see cref="BeforeDelete"/> are not raised.
    /// </summary>
    public class MediatorSelectionProvider<T> : IPropertyPaneSelectionProvider<T>
    {
        private readonly Mediator scope;

        public MediatorSelectionProvider(Mediator scope)
        {
            this.scope = scope;
        }

        public event Action<IList<T>> SelectionChanged;

#pragma warning disable CS0067
        public event Func<IReadOnlyCollection<T>, OperationInfo, CancellationToken, Task> BeforeEdit;

        public event Func<IReadOnlyCollection<T>, OperationInfo, CancellationToken, Task> BeforeDelete;
#pragma warning restore CS0067

        public event Func<IEnumerable<T>, CancellationToken, Task> AfterEdit;

        public void Initialize()
        {
            scope.For<T>().Selection.Changed.After += OnSelectionChanged;
            scope.For<T>().Edit.After += OnEditedAsync;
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

        private async Task OnEditedAsync(List<T> items, CancellationToken cancellationToken)
        {
            if (AfterEdit == null)
                return;
            foreach (Func<IEnumerable<T>, CancellationToken, Task> handler in AfterEdit.GetInvocationList())
                await handler(items, cancellationToken);
        }
    }
}
