using System.Collections;
using System.ComponentModel;

namespace Desktop.Common.Occurrences.ExternalComparison
{
    /// <summary>
    /// Gives a list that sorts on the client the order of its rows by a column; null when the
    /// column sorts by its plain value.
    /// </summary>
    public interface ICustomSorterProvider
    {
        IComparer GetSorter(string column, ListSortDirection direction);
    }
}
