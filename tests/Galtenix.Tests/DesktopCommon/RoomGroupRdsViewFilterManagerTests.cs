using Desktop.Common.Specification.ViewModels;
using Domain;
using Domain.Services.ViewFilters;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopCommon;

// Shares the global messenger's cache-clear events with the window cache tests.
[Collection(nameof(DesktopWindowCacheManagerTests))]
public class RoomGroupRdsViewFilterManagerTests
{
    private sealed class Service : IRoomGroupRdsViewFilterService
    {
        public int Loads { get; private set; }

        public IList<IViewFilter> LoadAllRoomGroupTypeViewFilters()
        {
            Loads++;
            return new List<IViewFilter> { new ViewFilter("Office", new IViewFilterElement[0]), new ViewFilter("Lab", new IViewFilterElement[0]) };
        }

        public bool UpdateViewFilter(IViewFilter oldViewFilter, IViewFilter newViewFilter) => true;
    }

    [Fact]
    public void The_filters_are_read_once_and_again_only_after_the_project_data_was_cleared()
    {
        var service = new Service();
        var manager = new RoomGroupRdsViewFilterManager(service);
        var lab = new RoomGroupType { Name = "Lab" };

        Assert.Equal("Lab", manager.GetViewFilterForGroupType(lab).Name);
        Assert.Null(manager.GetViewFilterForGroupType(new RoomGroupType { Name = "Store" }));
        Messenger.GlobalMessenger.PublishSynchronously(CacheClearEvent.GetEvent(CacheClearEventTypes.PropertyMapper));
        manager.GetViewFilterForGroupType(lab);
        Assert.Equal(1, service.Loads);

        Messenger.GlobalMessenger.PublishSynchronously(CacheClearEvent.GetEvent(CacheClearEventTypes.Project));
        Assert.Equal("Lab", manager.GetViewFilterForGroupType(lab).Name);
        Assert.Equal(2, service.Loads);
        GC.KeepAlive(manager);
    }
}
