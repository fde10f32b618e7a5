namespace Desktop.Common.Perspective
{
    /// <summary>How a main view shows the sidebar when it is selected.</summary>
    public enum SidebarState
    {
        Open,
        Expanded,
        Overlay
    }
}
