namespace Frontend.Controls.WPF.ParametricItemList
{
    /// <summary>
    /// The settings a list pane of parametric items is made with. The list panes take it from
    /// the container and hand it to their base; no setting is read from it yet.
    /// </summary>
    public class ParametricItemListConfiguration
    {
    }
}
