using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    /// <summary>
    /// An item whose values are read by attribute definition.
    /// </summary>
    public interface IParametricItemRead
    {
        object GetValue(IAttributeDefinition definition);

        /// <summary>True when the item holds a value for the definition (loaded or set).</summary>
        bool HasAttribute(IAttributeDefinition definition);
    }

    /// <summary>
    /// An item whose values are read and written by attribute definition.
    /// </summary>
    public interface IParametricItem : IParametricItemRead
    {
        void SetValue(IAttributeDefinition definition, object value);

        /// <summary>Whether the value may be set: the definition is writable and accepts it.</summary>
        bool CanSetValue(IAttributeDefinition definition, object value);

        DbAttribute GetAttribute(AttributeDefinition definition);

        bool IsNew { get; }

        bool IsModified { get; }
    }
}
