using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    public enum OrderByDirection
    {
        Ascending,
        Descending,
    }

    /// <summary>
    /// Sorting by one attribute. Without a direction the attribute is sorted as the database does;
    /// with one, empty values sort with the nulls.
    /// </summary>
    public class OrderByAttribute
    {
        public OrderByAttribute(DbAttributeDefinition definition, OrderByDirection? direction = null)
        {
            Definition = definition;
            Direction = direction;
        }

        public DbAttributeDefinition Definition { get; }

        public OrderByDirection? Direction { get; }
    }
}
