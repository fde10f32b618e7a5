/*
 * Lets users with at least limited equipment permission import or update standard room equipment
 * from Excel. It does this by requesting the RequestImportRoomTemplateEquipmentDialog through
 * DialogRequest, and publishes RefreshRoomTemplatesEvent once execution is done.
 */
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Languages;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Rooms.RoomTemplates.Commands
{
    public class RoomTemplateImportEquipmentCommand : AsyncDesktopCommand
    {
        private readonly IUserPermission userPermission;

        public RoomTemplateImportEquipmentCommand(Mediator scope, IUserPermission userPermission) : base(scope)
        {
            Title = Language.GetLang("LANG_IMPORT_OR_UPDATE_STANDARD_ROOM_EQUIPMENT_FROM_EXCEL");
            this.userPermission = userPermission;
            // This handler takes one argument and publishes with a default token, so the command's
            // cancellation token does not reach the publish call.
            RegisterAfterExecuteHandler(a => Messenger.GlobalMessenger.PublishAsync(new RefreshRoomTemplatesEvent(), default(CancellationToken)));
        }

        public override string Title { get; }

        protected override Task ExecuteCoreAsync(object? parameter, CancellationToken cancellationToken) => DialogRequest.ShowAsync<RequestImportRoomTemplateEquipmentDialog>(cancellationToken);

        /// <summary>
        /// The equipment permission is checked here rather than the write room permission that the
        /// room template import requires.
        /// </summary>
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => [new HasAtLeastLimitedEquipmentPermission(userPermission)];
    }
}
