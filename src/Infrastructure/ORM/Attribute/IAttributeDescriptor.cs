namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// An attribute as it is shown to the user: its texts read in the current language.
    /// </summary>
    public interface IAttributeDescriptor
    {
        AttributeDefinition Attribute { get; }

        string StringId { get; }

        string Label { get; }

        string GroupName { get; }

        string Description { get; }

        bool IsReadOnly { get; }
    }

    /// <summary>
    /// The descriptor of an attribute definition; the texts are read from its formats each time.
    /// </summary>
    public sealed class AttributeDescriptor : IAttributeDescriptor
    {
        public AttributeDescriptor(AttributeDefinition attribute)
        {
            Attribute = attribute;
        }

        public AttributeDefinition Attribute { get; }

        public string StringId => Attribute.StringId;

        public string Label => Attribute.Label;

        public string GroupName => Attribute.AttributeGroupFormat?.ToString() ?? string.Empty;

        public string Description => Attribute.LabelDescriptionFormat?.ToString() ?? string.Empty;

        public bool IsReadOnly => Attribute.IsReadOnly;

        public override string ToString() => Label;
    }
}
