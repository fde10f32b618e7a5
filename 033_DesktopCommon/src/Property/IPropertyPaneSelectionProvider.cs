using System;
using System.Collections.Generic;

namespace Desktop.Common.Property
{
    /// <summary>The selection a property pane view model follows.</summary>
    public interface IPropertyPaneSelectionProvider<T>
    {
        /// <summary>Raised with the new selection.</summary>
        event Action<IList<T>> SelectionChanged;
    }
}
