using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Controls.WPF.LazyTreeView;
using Infrastructure.ORM;

namespace Desktop.Common.Navigation
{
    /// <summary>
    /// A lazy tree over database items: the reads of the root items, of an item's children, of an
    /// item's parent and of the items a search finds, each done when the tree asks. An item is
    /// named by its type and id; a found item's path is read up through its parents.
    /// </summary>
    public class DbParametricItemTreeViewConfig : ILazyTreeViewConfig
    {
        private readonly Func<IEnumerable<DbParametricItem>> getRootItems;
        private readonly Func<DbParametricItem, IEnumerable<DbParametricItem>> getChildItems;
        private readonly Func<DbParametricItem, DbParametricItem> getParentItem;
        private readonly Func<string, IEnumerable<DbParametricItem>> findItems;
        private readonly Func<DbParametricItem, string> getLabel;
        private readonly Func<DbParametricItem, bool> canHaveChildren;

        public DbParametricItemTreeViewConfig(
            Func<IEnumerable<DbParametricItem>> getRootItems,
            Func<DbParametricItem, bool> canHaveChildren,
            Func<DbParametricItem, IEnumerable<DbParametricItem>> getChildItems,
            Func<DbParametricItem, DbParametricItem> getParentItem,
            Func<string, IEnumerable<DbParametricItem>> findItems,
            Func<DbParametricItem, string> getLabel)
        {
            this.getRootItems = getRootItems;
            this.canHaveChildren = canHaveChildren;
            this.getChildItems = getChildItems;
            this.getParentItem = getParentItem;
            this.findItems = findItems;
            this.getLabel = getLabel;
        }

        public IEnumerable<object> GetRootItems() => getRootItems();

        public bool CanHaveChildren(object item) => canHaveChildren((DbParametricItem) item);

        public IEnumerable<object> GetChildItems(object item) => getChildItems((DbParametricItem) item);

        public string GetLabel(object item) => getLabel((DbParametricItem) item);

        public object GetKey(object item) => (item.GetType(), ((DbParametricItem) item).GetObjectId());

        public IEnumerable<IReadOnlyList<object>> FindItemPaths(string searchString) =>
            findItems(searchString).Select(item =>
            {
                var path = new List<object>();
                for (var current = item; current != null; current = getParentItem(current))
                    path.Insert(0, current);
                return (IReadOnlyList<object>) path;
            });
    }
}
