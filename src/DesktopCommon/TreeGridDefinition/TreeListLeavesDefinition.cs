using System;
using System.Collections.Generic;

namespace Desktop.Common.TreeGridDefinition
{
    /// <summary>
    /// The children of a parent of a selection dialog's tree.
    /// </summary>
    public class TreeListLeavesDefinition<TParent, TChild>
    {
        public TreeListLeavesDefinition(Func<TParent, IEnumerable<TChild>> leaves)
        {
            Get = leaves;
        }

        public Func<TParent, IEnumerable<TChild>> Get { get; }

        /// <summary>The number of children of a parent without loading them.</summary>
        public Func<TParent, int> Count { get; private set; }

        /// <summary>The children are not searched in memory (a search goes through the children's FilterBy).</summary>
        public bool IsSearched { get; private set; } = true;

        public TreeListLeavesDefinition<TParent, TChild> ChildrenCount(Func<TParent, int> count)
        {
            Count = count;
            return this;
        }

        public TreeListLeavesDefinition<TParent, TChild> NoSearch()
        {
            IsSearched = false;
            return this;
        }
    }
}
