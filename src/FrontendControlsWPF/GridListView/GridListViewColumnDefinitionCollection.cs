using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// All columns a grid list offers, shown or not.
    /// </summary>
    public class GridListViewColumnDefinitionCollection : ObservableCollection<IGridListViewColumnDefinition>
    {
        public GridListViewColumnDefinitionCollection()
        {
        }

        public GridListViewColumnDefinitionCollection(IEnumerable<IGridListViewColumnDefinition> columns) : base(columns)
        {
        }
    }
}
