namespace Frontend.Controls.WPF.AttributePicker
{
    /// <summary>
    /// The picker's tree of attributes, whose entries can be hidden and shown by string id.
    /// </summary>
    public interface IAttributeTreeViewModel
    {
        void HideTreeViewitemFor(string stringId);

        /// <summary>Shows the attribute again; <paramref name="select"/> also selects it.</summary>
        void ShowTreeViewItemFor(string stringId, bool select);
    }
}
