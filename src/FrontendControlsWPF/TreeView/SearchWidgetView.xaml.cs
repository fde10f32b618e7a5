/*
 * Code-behind for the search widget; only loads its XAML-defined content.
 */
using System.Windows.Controls;

using Frontend.WPF.View;

namespace Frontend.Controls.WPF.TreeView;

public partial class SearchWidgetView : UserControl, IView
{
    public SearchWidgetView()
    {
        InitializeComponent();
    }
}
