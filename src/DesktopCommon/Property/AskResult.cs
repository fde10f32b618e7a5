namespace Desktop.Common.Property
{
    /// <summary>The answer to "save the changes?": save, discard, or stay (cancel what was asked for).</summary>
    public enum AskResult
    {
        Yes,
        No,
        Cancel
    }
}
