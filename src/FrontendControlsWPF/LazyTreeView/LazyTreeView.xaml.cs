using System.Windows.Controls;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// The lazy tree control: a tree over a <see cref="LazyTreeViewViewModel{TConfig}"/> (its
    /// DataContext) with the search bar above it.
    /// </summary>
    public partial class LazyTreeView : UserControl
    {
        public LazyTreeView()
        {
            InitializeComponent();
        }

        public System.Windows.Controls.TreeView TreeView => treeView;
    }
}
