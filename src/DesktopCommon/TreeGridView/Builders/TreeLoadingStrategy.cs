namespace Desktop.Common.TreeGridView.Builders
{
    /// <summary>
    /// When a selection dialog loads the children of its tree's parents: when a parent is selected
    /// (Lazy), or all when the dialog opens (Eager).
    /// </summary>
    public enum TreeLoadingStrategy
    {
        Lazy,
        Eager
    }
}
