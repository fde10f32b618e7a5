using Desktop.Common.Events;
using Desktop.Rooms.RoomTemplates.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// J035: updating room templates from Excel starts at 027's command: for a user who may write rooms
    /// it asks for the update dialog on the global messenger and then tells the room template
    /// lists to reload.
    /// </summary>
    [Collection(nameof(RoomListTests))]
    public class RoomTemplateUpdateCommandTests
    {
        [Fact]
        public void The_command_requests_the_update_dialog_then_the_refresh_and_needs_write_rights_on_rooms()
        {
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write };
            var command = new RoomTemplateUpdateCommand(new Mediator("test"), user);
            var published = new List<object>();
            Action<RequestUpdateRoomTemplateDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshRoomTemplatesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                Assert.True(command.CanExecute(null));
                command.Execute(null);

                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestUpdateRoomTemplateDialog>(published[0]);
                Assert.IsType<RefreshRoomTemplatesEvent>(published[1]);

                user.RoomRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestUpdateRoomTemplateDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomTemplatesEvent>(onRefresh.Target);
            }
        }
    }
}
