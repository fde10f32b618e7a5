using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    /// <summary>
    /// An item whose values are read by attribute definition.
    /// </summary>
    public interface IParametricItemRead
    {
        object GetValue(AttributeDefinition definition);

        /// <summary>True when the item holds a value for the definition (loaded or set).</summary>
        bool HasAttribute(AttributeDefinition definition);
    }

    /// <summary>
    /// An item whose values are read and written by attribute definition.
    /// </summary>
    public interface IParametricItem : IParametricItemRead
    {
        void SetValue(AttributeDefinition definition, object value);

        DbAttribute GetAttribute(AttributeDefinition definition);

        bool IsNew { get; }

        bool IsModified { get; }
    }
}
