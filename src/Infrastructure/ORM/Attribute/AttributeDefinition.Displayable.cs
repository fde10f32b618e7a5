using Infrastructure.Property.Model;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// Every attribute can be shown as a row of a property pane: its id is the string id, its
    /// category the attribute group.
    /// </summary>
    public abstract partial class AttributeDefinition : IDisplayableAttributeDefinition
    {
        string IDisplayablePropertyDefinition.Id => StringId;

        string IDisplayablePropertyDefinition.Category => AttributeGroupFormat?.ToString() ?? string.Empty;

        AttributeDefinition IDisplayableAttributeDefinition.Definition => this;
    }
}
