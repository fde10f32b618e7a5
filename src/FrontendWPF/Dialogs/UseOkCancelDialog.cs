namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// Whether DialogHelper wraps a control in a window with OK and Cancel buttons.
    /// </summary>
    public enum UseOkCancelDialog
    {
        No,
        Yes
    }
}
