using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Property
{
    /// <summary>The selection a property pane view model follows.</summary>
    public interface IPropertyPaneSelectionProvider<T>
    {
        /// <summary>Raised with the new selection.</summary>
        event Action<IList<T>> SelectionChanged;

        /// <summary>Raised before items are edited elsewhere; a handler may cancel the edit.</summary>
        event Func<IReadOnlyCollection<T>, OperationInfo, CancellationToken, Task> BeforeEdit;

        /// <summary>Raised after items were edited elsewhere.</summary>
        event Func<IEnumerable<T>, CancellationToken, Task> AfterEdit;

        /// <summary>Raised before items are deleted; a handler may cancel the delete.</summary>
        event Func<IReadOnlyCollection<T>, OperationInfo, CancellationToken, Task> BeforeDelete;
    }
}
