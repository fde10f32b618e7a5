namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// A group of the picker's tree, holding the attributes of one attribute group.
    /// </summary>
    public interface IAttributeGroup : ILabeledItem
    {
    }
}
