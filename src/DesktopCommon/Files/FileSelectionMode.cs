namespace Desktop.Common.Files
{
    /// <summary>Whether the open dialog of a file command lets the user pick one file or several.</summary>
    public enum FileSelectionMode
    {
        Single,
        Multiple
    }
}
