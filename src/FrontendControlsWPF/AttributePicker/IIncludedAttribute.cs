namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// An attribute the user has included in a selection of attributes (e.g. the columns of a list).
    /// </summary>
    public interface IIncludedAttribute : IAttribute
    {
    }
}
