using System.Windows.Input;
using Desktop.Common.Perspective;

namespace Desktop.Common.MainViews
{
    /// <summary>
    /// Describes one main view (a perspective or a custom view): its title, sidebar button and key,
    /// and whether the current user may see it. The module manager gets one module per configuration.
    /// </summary>
    public interface IViewConfiguration
    {
        ModuleType ModuleType { get; }

        string Title { get; }

        string IconResourceName { get; }

        bool AvailableToCurrentUser { get; }

        bool HasSidebarButton { get; }

        int DesiredOrder { get; }

        SidebarState SidebarState { get; }

        SidebarOverlapBehavior OverlapBehavior { get; }

        Key KeybindingKey { get; }

        ModifierKeys KeybindingModifierKeys { get; }
    }
}
