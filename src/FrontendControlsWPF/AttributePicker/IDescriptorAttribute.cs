using Infrastructure.ORM.Attribute;

namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// An attribute of the picker's tree made from an attribute descriptor.
    /// </summary>
    public interface IDescriptorAttribute : IAttribute, ILabeledItem
    {
        IAttributeDescriptor AttributeDescriptor { get; }
    }
}
