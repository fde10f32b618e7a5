using Infrastructure.ORM.Attribute;

namespace Infrastructure.Property.Model
{
    /// <summary>
    /// A displayable row whose value is an attribute of the item: read and written through
    /// <see cref="Definition"/>.
    /// </summary>
    public interface IDisplayableAttributeDefinition : IDisplayablePropertyDefinition
    {
        AttributeDefinition Definition { get; }
    }
}
