using System;
using System.Collections.Generic;

namespace Desktop.Common.TreeGridDefinition
{
    /// <summary>
    /// The parents of a selection dialog's tree: where they come from, how they are shown and how
    /// they hang together.
    /// </summary>
    public class TreeListParentDefinition<T>
    {
        public Func<IEnumerable<T>> Source { get; private set; }

        public Func<T, string> Description { get; private set; }

        public Func<T, string, bool> Search { get; private set; }

        public string Root { get; private set; }

        public Func<T, bool> IsRootLevel { get; private set; }

        public Func<T, T, bool> IsChildOf { get; private set; }

        public Func<IEnumerable<T>, IEnumerable<T>> Sort { get; private set; } = items => items;

        public Func<T, bool> IsBold { get; private set; }

        public TreeListParentDefinition<T> UsingSource(Func<IEnumerable<T>> source)
        {
            Source = source;
            return this;
        }

        public TreeListParentDefinition<T> WithDescription(Func<T, string> description)
        {
            Description = description;
            return this;
        }

        public TreeListParentDefinition<T> SearchBy(Func<T, string, bool> search)
        {
            Search = search;
            return this;
        }

        public TreeListParentDefinition<T> RootName(string rootName)
        {
            Root = rootName;
            return this;
        }

        public TreeListParentDefinition<T> RootLevelSelector(Func<T, bool> isRootLevel)
        {
            IsRootLevel = isRootLevel;
            return this;
        }

        /// <summary>The function tells whether the second is a child of the first.</summary>
        public TreeListParentDefinition<T> ChildrenSelector(Func<T, T, bool> isChildOf)
        {
            IsChildOf = isChildOf;
            return this;
        }

        public TreeListParentDefinition<T> SortBy<TKey>(Func<T, TKey> key)
        {
            Sort = items => System.Linq.Enumerable.OrderBy(items, key);
            return this;
        }

        public TreeListParentDefinition<T> BoldWhen(Func<T, bool> isBold)
        {
            IsBold = isBold;
            return this;
        }
    }
}
