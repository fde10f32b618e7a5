using System.ComponentModel;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// The column a grid list is sorted by, and the direction.
    /// </summary>
    public class SortColumn
    {
        public SortColumn(IGridListViewColumnDefinition column, ListSortDirection direction)
        {
            Column = column;
            Direction = direction;
        }

        public IGridListViewColumnDefinition Column { get; }

        public ListSortDirection Direction { get; }
    }
}
