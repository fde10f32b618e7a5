using Frontend.Infrastructure.Notification;

namespace Frontend.WPF.Visibility
{
    /// <summary>
    /// Decides whether a view element (a ribbon entry, a pane, a menu item) is shown, and tells its
    /// subscribers when that changes.
    /// </summary>
    public interface IVisibilityRule
    {
        bool IsVisible { get; }

        WeakEvent<ObjectVisibility> VisibilityRuleChanged { get; set; }
    }
}
