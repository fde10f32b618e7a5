/*
 * Saves and deletes column sets with widths, and saves and loads a sort column with its direction,
 * each keyed by a tag string; loading takes the candidate column definitions as input.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Frontend.Controls.WPF.GridListView
{
    public interface IGridListViewSaver
    {
        void SaveColumnsAndWidth(string tag, IList<IGridListViewColumnDefinition> definitions);

        void SaveSortColumn(string tag, IGridListViewColumnDefinition definition,
            ListSortDirection direction);

        SortColumn LoadSortColumn(string tag, IList<IGridListViewColumnDefinition> fromDefinitions);

        void DeleteColumnsAndWidth(string tag);
    }
}
