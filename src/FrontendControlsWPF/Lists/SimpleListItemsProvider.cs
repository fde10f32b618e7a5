/*
 * Serves an in-memory list of entities as an items provider, reporting its size and returning
 * pages by start index and page size, without applying the sort descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Frontend.Controls.WPF.GridListView;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.Lists
{
    public class SimpleListItemsProvider<TEntity> : IItemsProvider<TEntity>
        where TEntity : DbParametricItem
    {
        private readonly List<TEntity> source;

        public SimpleListItemsProvider(IEnumerable<TEntity> source)
        {
            this.source = source.AsList();

            Updated?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Updated;

        public int Count => source.Count;

        public IReadOnlyCollection<TEntity> FetchRange(int startIndex, int pageCount,
            SortDescriptionCollection sortDescriptions)
        {
            // When both values are zero or negative the whole list is returned; otherwise a page
            // is taken, e.g. start 10, count 5 gives items 10–14, and start 5, count 0 gives
            // nothing.
            if (startIndex <= 0 && pageCount <= 0)
                return source;

            return source.Skip(startIndex).Take(pageCount).ToList();
        }
    }
}
