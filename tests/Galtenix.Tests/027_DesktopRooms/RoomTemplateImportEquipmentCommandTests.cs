using Desktop.Common.Events;
using Desktop.Rooms.RoomTemplates.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// Importing standard-room equipment from Excel (J036) starts at 027's command: it needs limited
    /// equipment rights (not room rights), asks for the import dialog (the client's legacy-dialog
    /// listener opens the VO importer) and then tells the room template lists to reload.
    /// </summary>
    [Collection(nameof(RoomListTests))]
    public class RoomTemplateImportEquipmentCommandTests
    {
        [Fact]
        public async Task The_command_requests_the_import_dialog_then_the_refresh_and_needs_equipment_rights()
        {
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>())
            {
                RoomRights = PermissionLevel.Read,
                EquipmentRights = PermissionLevel.Limited
            };
            var command = new RoomTemplateImportEquipmentCommand(new Mediator("test"), user);
            var published = new List<object>();
            Action<RequestImportRoomTemplateEquipmentDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshRoomTemplatesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                Assert.True(command.CanExecute(null));
                await command.ExecuteAsync(null, CancellationToken.None);

                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestImportRoomTemplateEquipmentDialog>(published[0]);
                Assert.IsType<RefreshRoomTemplatesEvent>(published[1]);

                user.EquipmentRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestImportRoomTemplateEquipmentDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomTemplatesEvent>(onRefresh.Target);
            }
        }
    }
}
