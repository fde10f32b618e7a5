namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// An attribute the picker offers, known by its string id.
    /// </summary>
    public interface IAttribute
    {
        string StringId { get; }
    }
}
