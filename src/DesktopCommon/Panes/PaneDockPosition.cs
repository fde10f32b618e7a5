namespace Desktop.Common.Panes
{
    /// <summary>Where a pane is docked when it is first shown.</summary>
    public enum PaneDockPosition
    {
        Right,
        BottomOfMainList,
        /// <summary>The main list region of the perspective.</summary>
        Main
    }
}
