using System.Collections;
using System.Windows.Data;
using System.Windows.Threading;
using Frontend.Controls.WPF.GridListView;
using Frontend.WPF.View;

namespace Desktop.Common.Lists
{
    /// <summary>A list pane as its view sees it: the rows the user chose go to its scope.</summary>
    public interface IListPane
    {
        void SelectRows(IList rows);
    }

    /// <summary>
    /// The plain view the list panes share: the pane's rows in its columns (made from the item
    /// type); the rows the user selects become the selection of the pane's scope.
    /// </summary>
    public class ListPaneView : GridListView, IView
    {
        public ListPaneView()
        {
            SetBinding(ItemsSourceProperty, new Binding("Items"));
            SetBinding(ColumnManagerProperty, new Binding("ColumnManager"));
            SelectionChanged += (sender, args) => (DataContext as IListPane)?.SelectRows(SelectedItems);
        }

        object IView.DataContext
        {
            set => DataContext = value;
        }

        Dispatcher IView.Dispatcher => Dispatcher;
    }
}
