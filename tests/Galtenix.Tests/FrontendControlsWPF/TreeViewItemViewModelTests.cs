using Domain;
using Torvoza.Galtenix.ViewModel;
using Xunit;

namespace Galtenix.Tests.FrontendControlsWPF;

public class TreeViewItemViewModelTests
{
    [Fact]
    public void A_level_joined_under_another_knows_its_parent_and_expanding_it_shows_its_ancestors()
    {
        // The room-level tree of the link-room window: a level under a building level.
        var building = new DbLevelItemViewModel<RoomLevel>(new RoomLevel { Id = 1, Name = "Building" }, "Building", l => l.Id);
        var floor = new DbLevelItemViewModel<RoomLevel>(new RoomLevel { Id = 2, Name = "Floor" }, "Floor", l => l.Id);

        building.AddChild(floor);
        floor.IsExpanded = true;

        Assert.Same(building, floor.Parent);
        Assert.True(building.HasChildren);
        Assert.False(floor.HasChildren);
        Assert.True(building.IsExpanded);
        Assert.Equal(2, floor.Id);
    }
}
