namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// The view of one tree item; the widget's item template draws the item from its view model, so
    /// the view holds nothing of its own.
    /// </summary>
    public class BaseTreeViewItemView
    {
    }
}
