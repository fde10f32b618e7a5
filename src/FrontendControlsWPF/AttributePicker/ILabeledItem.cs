namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// An entry of the picker's tree: an attribute or a group of attributes.
    /// </summary>
    public interface ILabeledItem
    {
        string Label { get; }
    }
}
