namespace Desktop.Common.Events
{
    /// <summary>
    /// What an article dialog does with the selection it was opened for.
    /// </summary>
    public enum DialogSelectionBehavior
    {
        None,
        KeepOpened,
        SelectAndOpen,
    }
}
