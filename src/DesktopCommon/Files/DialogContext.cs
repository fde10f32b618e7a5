namespace Desktop.Common.Files
{
    /// <summary>Where a FileViewModel is shown: in the modal file dialog or in a property pane.</summary>
    public enum DialogContext
    {
        Modal,
        Pane
    }
}
