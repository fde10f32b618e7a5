using System.Windows;
using System.Windows.Controls;

namespace Desktop.Common.Search
{
    /// <summary>The selection dialog of any number of items.</summary>
    public class SearchMultipleDialogView : SearchDialogView
    {
        public SearchMultipleDialogView(Window owner, string title)
            : base(owner, title, SelectionMode.Extended)
        {
        }
    }
}
