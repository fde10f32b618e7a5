namespace Desktop.Common.Perspective
{
    /// <summary>What the sidebar does to the main view's contents when it opens over them.</summary>
    public enum SidebarOverlapBehavior
    {
        None,
        NoOverlap,
        OnNonPinned,
        ShrinkContents
    }
}
