namespace Frontend.WPF.Dialogs
{
    /// <summary>
    /// Who sets a dialog window's owner. Self: the dialog takes the application's active window
    /// (else its shown main window) when it is created.
    /// </summary>
    public enum OwnerType
    {
        Self
    }
}
