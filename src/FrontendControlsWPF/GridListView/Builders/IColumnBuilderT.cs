using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.GridListView.Builders
{
    /// <summary>
    /// Builds the columns of a list of <typeparamref name="T"/> items from their attributes. A
    /// width of 0 leaves the list's own default width.
    /// </summary>
    public interface IColumnBuilder<T> : IColumnBuilder where T : DbParametricItem
    {
        void SetDefaultColumn<TProperty>(Expression<Func<T, TProperty>> property, int width = 0);

        /// <summary>
        /// The attribute with the string id, among the item's own and its related items' attributes.
        /// </summary>
        void SetDefaultColumn(string stringId, int width = 0);

        /// <summary>
        /// An attribute of a related item, read through the relation.
        /// </summary>
        void SetDefaultColumn<TRelated, TValue>(Expression<Func<T, TRelated>> relation,
            Expression<Func<TRelated, TValue>> property, int width = 0)
            where TRelated : DbParametricItem, new();

        /// <summary>
        /// The database attributes a query must read to fill the shown columns.
        /// </summary>
        IEnumerable<DbAttributeDefinition> GetAttributesForColumnDefinitions(IEnumerable<IGridListViewColumnDefinition> columns);
    }
}
