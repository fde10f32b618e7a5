using System.Collections.Generic;
using System.ComponentModel;

namespace Infrastructure.ORM.Filter
{
    /// <summary>
    /// Sorting by one attribute, named by its string id (as a grid column names it); the item
    /// reader finds the attribute in its mapper.
    /// </summary>
    public class OrderByDescription
    {
        public OrderByDescription(string attributeId, OrderByDirection direction = OrderByDirection.Ascending)
        {
            AttributeId = attributeId;
            Direction = direction;
        }

        public string AttributeId { get; }

        public OrderByDirection Direction { get; }
    }

    /// <summary>
    /// The sort of a query, first description first.
    /// </summary>
    public class OrderByCollection : List<OrderByDescription>
    {
    }

    public static class SortDescriptionCollectionExtensions
    {
        /// <summary>
        /// The grid's sort as ORM order: each property name is taken as an attribute string id.
        /// </summary>
        public static OrderByCollection ToOrderByCollection(this SortDescriptionCollection sortDescriptions)
        {
            var orderBy = new OrderByCollection();
            if (sortDescriptions == null)
                return orderBy;

            foreach (var sort in sortDescriptions)
            {
                orderBy.Add(new OrderByDescription(sort.PropertyName,
                    sort.Direction == ListSortDirection.Descending ? OrderByDirection.Descending : OrderByDirection.Ascending));
            }

            return orderBy;
        }
    }
}
