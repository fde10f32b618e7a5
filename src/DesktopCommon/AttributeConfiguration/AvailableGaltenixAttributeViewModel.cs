using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Desktop.Common.AttributeConfiguration
{
    /// <summary>
    /// The database attribute picked in the attribute configuration editor, not linked yet;
    /// IsConfigured tells whether values can be imported into it.
    /// </summary>
    public class AvailableGaltenixAttributeViewModel
    {
        private readonly IAttributeDescriptor descriptor;

        public AvailableGaltenixAttributeViewModel(IAttributeDescriptor descriptor, bool isConfigured)
        {
            this.descriptor = descriptor;
            IsConfigured = isConfigured;
        }

        public IAttributeDefinition AttributeDefinition => descriptor.Attribute;

        public string StringId => descriptor.StringId;

        public string Label => descriptor.Label;

        public bool IsReadOnly => descriptor.IsReadOnly;

        public bool IsConfigured { get; }
    }
}
