using System;
using System.Collections.Generic;
using System.Linq;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// Builds tree items from objects: <c>levels.ToTreeView(factory).WithLabel(l =&gt; l.Name)
    /// .RecursiveChildren(l =&gt; childrenOf(l))</c>. Each step makes the items once and returns them.
    /// </summary>
    public static class TreeItemViewModelExtensions
    {
        public static IList<ITreeItemViewModel<T>> ToTreeView<T>(this IEnumerable<T> items, Func<T, ITreeItemViewModel<T>> factory)
        {
            return items.Select(factory).ToList();
        }

        public static IList<ITreeItemViewModel<T>> WithLabel<T>(this IEnumerable<ITreeItemViewModel<T>> items, Func<T, string> label)
        {
            var list = items.ToList();
            foreach (var item in list)
                item.SetLabel(label);
            return list;
        }

        public static IList<ITreeItemViewModel<T>> SearchBy<T>(this IEnumerable<ITreeItemViewModel<T>> items, Func<T, string, bool?> search)
        {
            var list = items.ToList();
            foreach (var item in list)
                item.SetSearch(search);
            return list;
        }

        /// <summary>
        /// Gives each item the children the function returns for its object, and those theirs, down
        /// to the items without children.
        /// </summary>
        public static IList<ITreeItemViewModel<T>> RecursiveChildren<T>(this IEnumerable<ITreeItemViewModel<T>> items, Func<T, IEnumerable<ITreeItemViewModel<T>>> children)
        {
            var list = items.ToList();
            foreach (var item in list)
            {
                foreach (var child in children(item.Item).RecursiveChildren(children))
                    item.Children.Add(child);
            }

            return list;
        }
    }
}
