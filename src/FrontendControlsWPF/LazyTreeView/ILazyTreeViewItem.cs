using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// An item of the lazy tree: the object it shows, its parent and its children, which are read
    /// when the item is first expanded.
    /// </summary>
    public interface ILazyTreeViewItem : INotifyPropertyChanged
    {
        object Item { get; }

        string Label { get; }

        ILazyTreeViewItem Parent { get; }

        ObservableCollection<ILazyTreeViewItem> Children { get; }

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }
    }

    public static class LazyTreeViewItemExtensions
    {
        /// <summary>
        /// The item and its ancestors, the root on top: popping walks from the root down to the
        /// item.
        /// </summary>
        public static Stack<ILazyTreeViewItem> RecursiveFindParentsItems(this ILazyTreeViewItem item)
        {
            var items = new Stack<ILazyTreeViewItem>();
            for (var current = item; current != null; current = current.Parent)
                items.Push(current);
            return items;
        }
    }
}
