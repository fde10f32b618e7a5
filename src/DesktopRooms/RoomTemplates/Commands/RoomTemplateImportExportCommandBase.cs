/*
 * Gives room-template import/export commands a shared after-execute step that publishes
 * RefreshRoomTemplatesEvent on the global messenger.
 */
using Desktop.Common.Commands;
using Desktop.Common.Events;
using Frontend.Infrastructure.Notification;

namespace Desktop.Rooms.RoomTemplates.Commands
{
    public abstract class RoomTemplateImportExportCommandBase : DesktopCommand
    {
        /// <summary>
        /// Registered in the constructor, so subclasses get the refresh without overriding
        /// anything.
        /// </summary>
        protected RoomTemplateImportExportCommandBase(Mediator scope) : base(scope) => RegisterAfterExecuteHandler(_ => FireRefreshRoomTemplatesEvent());
        private static void FireRefreshRoomTemplatesEvent() => Messenger.GlobalMessenger.Publish(new RefreshRoomTemplatesEvent());
    }
}
