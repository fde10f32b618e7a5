using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// The rows of a grid list, fetched page by page.
    /// </summary>
    public interface IItemsProvider<T>
    {
        /// <summary>
        /// Raised when the rows have changed and the list must fetch them again.
        /// </summary>
        event EventHandler Updated;

        int Count { get; }

        IReadOnlyCollection<T> FetchRange(int startIndex, int pageCount, SortDescriptionCollection sortDescriptions);
    }
}
