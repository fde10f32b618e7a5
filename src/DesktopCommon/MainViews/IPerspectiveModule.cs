using Desktop.Common.Notification;

namespace Desktop.Common.MainViews
{
    /// <summary>A perspective of the main window (articles, rooms, reports, …) with its panes.</summary>
    public interface IPerspectiveModule : IModule
    {
        IViewsHandler Views { get; }
    }
}
