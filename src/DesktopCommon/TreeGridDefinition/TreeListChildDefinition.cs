using System;
using System.Collections.Generic;
using System.ComponentModel;
using Frontend.Controls.WPF.GridListView.Builders;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Desktop.Common.TreeGridDefinition
{
    /// <summary>
    /// The selectable children of a selection dialog's list: how they are shown, searched, sorted
    /// and (re)loaded.
    /// </summary>
    public class TreeListChildDefinition<T>
        where T : DbParametricItem
    {
        public Func<T, string> Description { get; private set; }

        public Func<T, string, bool> Search { get; private set; }

        public Func<IEnumerable<T>, IEnumerable<T>> Sort { get; private set; } = items => items;

        public Action<IColumnBuilder<T>> Columns { get; private set; }

        /// <summary>The children of a search term, loaded with the attributes in the order asked for.</summary>
        public Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<T>> Filter { get; private set; }

        /// <summary>Loads the attributes of the shown children.</summary>
        public Action<IList<T>, ICollection<AttributeDefinition>> Reload { get; private set; }

        public Func<T, bool> IsItalic { get; private set; }

        /// <summary>When not empty, only these children are offered.</summary>
        public IList<T> Limit { get; private set; } = new List<T>();

        public TreeListChildDefinition<T> WithDescription(Func<T, string> description)
        {
            Description = description;
            return this;
        }

        public TreeListChildDefinition<T> SearchBy(Func<T, string, bool> search)
        {
            Search = search;
            return this;
        }

        public TreeListChildDefinition<T> SortBy<TKey>(Func<T, TKey> key)
        {
            Sort = items => System.Linq.Enumerable.OrderBy(items, key);
            return this;
        }

        public TreeListChildDefinition<T> DefaultColumns(Action<IColumnBuilder<T>> columns)
        {
            Columns = columns;
            return this;
        }

        public TreeListChildDefinition<T> FilterBy(Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<T>> filter)
        {
            Filter = filter;
            return this;
        }

        public TreeListChildDefinition<T> ReloadBy(Action<IList<T>, ICollection<AttributeDefinition>> reload)
        {
            Reload = reload;
            return this;
        }

        public TreeListChildDefinition<T> ItalicWhen(Func<T, bool> isItalic)
        {
            IsItalic = isItalic;
            return this;
        }

        public TreeListChildDefinition<T> LimitTo(IList<T> limit)
        {
            Limit = limit ?? new List<T>();
            return this;
        }
    }
}
