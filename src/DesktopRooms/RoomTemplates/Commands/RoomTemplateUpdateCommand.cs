/*
 * Command that opens the dialog for updating room templates from Excel and is gated on at least
 * write permission for rooms; after it executes, the inherited handler publishes the room-template
 * refresh event.
 */
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure.Notification;
using Languages;
using System.Collections.Generic;

namespace Desktop.Rooms.RoomTemplates.Commands
{
    public class RoomTemplateUpdateCommand : RoomTemplateImportExportCommandBase
    {
        private readonly IUserPermission userPermission;
        public override string Title { get; } = Language.GetLang("LANG_UPDATE_ROOM_TEMPLATES_FROM_EXCEL");
        public RoomTemplateUpdateCommand(Mediator scope, IUserPermission userPermission) : base(scope) => this.userPermission = userPermission;
        protected override void ExecuteCore(object parameter) => DialogRequest.Show<RequestUpdateRoomTemplateDialog>();
        /// <summary>
        /// The only static rule is at least write room permission, checked against the
        /// IUserPermission passed to the constructor.
        /// </summary>
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() =>
            new List<IStaticPermissionCheck> { new HasAtLeastWriteRoomPermission(userPermission) };
    }
}
