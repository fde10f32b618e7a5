using Desktop.Common.MainViews;
using Desktop.Common.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

/// <summary>Switching the main views: a view's configuration may refuse the switch (as the facility database does for a project it cannot show).</summary>
public class ModuleManagerTests
{
    private sealed class View : PerspectiveFake
    {
        public override IViewsHandler Views => null!;
    }

    [Fact]
    public void A_switch_a_handler_cancels_keeps_the_current_view()
    {
        var manager = new ModuleManager();
        var rooms = new View();
        var facility = new View();
        manager.AddModule(rooms);
        manager.AddModule(facility);
        manager.ChangeModule(rooms);
        manager.ModuleChanging += args => args.Cancel = ReferenceEquals(args.NewModule, facility);

        Assert.False(manager.ChangeModule(facility));
        Assert.Same(rooms, manager.CurrentModule);
        Assert.True(rooms.IsSelected);
        Assert.False(facility.IsSelected);
    }
}
