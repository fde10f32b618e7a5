namespace Frontend.Controls.WPF.Lists
{
    /// <summary>
    /// Range notification action
    /// </summary>
    public enum ObservableRangeNotifyAction
    {
        /// <summary>
        /// Items were appended; existing entries keep their positions.
        /// </summary>
        Add = 0,
        /// <summary>
        /// Whole list must be rebuilt from scratch.
        /// </summary>
        Reset = 1,
    }
}
