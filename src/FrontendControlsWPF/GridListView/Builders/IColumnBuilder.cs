using System.Collections.Generic;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// Collects the default columns of a grid list and makes its column manager.
    /// </summary>
    public interface IColumnBuilder
    {
        void SetDefaultColumns(IEnumerable<IGridListViewColumnDefinition> columns);

        /// <summary>
        /// The list's columns: the default ones, laid out as the user last saved them under the key.
        /// </summary>
        IColumnManager CreateColumnManager(string key);
    }
}
