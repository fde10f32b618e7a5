using System.Collections.Generic;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// What a lazy tree shows: its root items, an item's children (read when the item is first
    /// expanded) and the items a search finds, each with its ancestors.
    /// </summary>
    public interface ILazyTreeViewConfig
    {
        IEnumerable<object> GetRootItems();

        /// <summary>Whether the item may have children (it shows an expander before they are read).</summary>
        bool CanHaveChildren(object item);

        IEnumerable<object> GetChildItems(object item);

        string GetLabel(object item);

        /// <summary>What names the item in the tree: two reads of the same item give equal keys.</summary>
        object GetKey(object item);

        /// <summary>The items matching the search string, each as its path from a root item down to it.</summary>
        IEnumerable<IReadOnlyList<object>> FindItemPaths(string searchString);
    }
}
