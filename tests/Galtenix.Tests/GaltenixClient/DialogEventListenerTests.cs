using System.Reflection;
using Desktop.Common.Events;
using Desktop.Rooms.RoomDialog;
using Domain;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

/// <summary>
/// A room request that DialogEventListener hands to the room dialog already open: the
/// listener's LoadRoom, the part of it that needs no window.
/// </summary>
public class DialogEventListenerTests
{
    private static void LoadRoom(RequestRoomDialog<Room> request, RoomDialogViewModel dialog) =>
        typeof(DialogEventListener).GetMethod("LoadRoom", BindingFlags.NonPublic | BindingFlags.Static)!
            .MakeGenericMethod(typeof(Room)).Invoke(null, new object[] { request, dialog });

    [Fact]
    public void A_request_for_the_room_the_dialog_shows_keeps_it_and_lets_the_dialog_step_through_the_requested_rooms()
    {
        var lab = new Room { Id = 1, RoomFunctionNumber = "1.01", Name = "Lab" };
        var office = new Room { Id = 2, RoomFunctionNumber = "1.02", Name = "Office" };
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var dialog = new RoomDialogViewModel(new NpgsqlTestItemBuilderFactory(executer), new NoWindowCaches(), null);
        dialog.Load(lab);

        LoadRoom(new RequestRoomDialog<Room>(new Room { Id = 1, Name = "Lab as stored" }, new[] { lab, office }), dialog);

        Assert.Same(lab, dialog.Room);
        Assert.Equal(RoomDialogTabType.GeneralInformation, dialog.SelectedTab.TabType);
        Assert.False(dialog.GoPrevCommand.CanExecute(null));
        dialog.GoNextCommand.Execute(null);
        Assert.Same(office, dialog.Room);
        Assert.False(dialog.GoNextCommand.CanExecute(null));

        LoadRoom(new RequestRoomDialog<Room>(lab, new Room[0], RoomDialogTabType.EquipmentList, 0, null), dialog);

        // Another room is loaded; no equipment list tab has list 0 (list ids start at 1), so the first tab stays.
        Assert.Same(lab, dialog.Room);
        Assert.Equal(RoomDialogTabType.GeneralInformation, dialog.SelectedTab.TabType);
    }
}
