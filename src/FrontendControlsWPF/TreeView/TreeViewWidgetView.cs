using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// The tree of a <see cref="TreeViewWidgetViewModel"/>: its Source's items with their Label
    /// (bold by FontWeight), Children, IsExpanded and IsSelected. A double click fires DoubleClick
    /// with the selected item.
    /// </summary>
    public class TreeViewWidgetView : UserControl, IView
    {
        public WeakEvent<object> DoubleClick = new WeakEvent<object>();

        private readonly System.Windows.Controls.TreeView tree;

        public TreeViewWidgetView()
        {
            var label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetBinding(TextBlock.TextProperty, new Binding(nameof(ITreeItemViewModel.Label)));
            label.SetBinding(TextBlock.FontWeightProperty, new Binding("FontWeight"));

            var itemStyle = new Style(typeof(TreeViewItem));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding(nameof(ITreeItemViewModel.IsExpanded)) { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding(nameof(ITreeItemViewModel.IsSelected)) { Mode = BindingMode.TwoWay }));

            tree = new System.Windows.Controls.TreeView
            {
                ItemTemplate = new HierarchicalDataTemplate { ItemsSource = new Binding(nameof(ITreeItemViewModel.Children)), VisualTree = label },
                ItemContainerStyle = itemStyle
            };
            tree.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(TreeViewWidgetViewModel.Source)));
            tree.MouseDoubleClick += (sender, args) => DoubleClick.Fire(tree.SelectedItem);
            Content = tree;
        }

        public void SetVirtualization(bool isVirtualizing)
        {
            VirtualizingPanel.SetIsVirtualizing(tree, isVirtualizing);
        }
    }
}
