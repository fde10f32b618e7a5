/*
 * Opens the room name editor dialog for users with at least write room permission, then clears the
 * cached room names, name descriptions and drawing names. If a room is focused and rooms are
 * selected, it sets that same selection again through SetAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common;
using Desktop.Common.Commands;
using Desktop.Common.Events;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
namespace Desktop.Rooms.Commands
{
    public sealed class OpenRoomNameEditorDialogCommand : AsyncDesktopCommand
    {
        public override string Title { get; } = Languages.Language.GetLang("LANG_ROOM_NAME_EDITOR");
        
        private readonly IItemCache itemCache;
        private readonly IUserPermission userPermission;

        public OpenRoomNameEditorDialogCommand(Mediator scope, IItemCache itemCache, IUserPermission userPermission) : base(scope)
        {
            this.itemCache = itemCache;
            this.userPermission = userPermission;
        }

        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
        {
            yield return new Common.Commands.StaticRules.HasAtLeastWriteRoomPermission(userPermission);
        }

        protected override async Task ExecuteCoreAsync(object? parameter, CancellationToken cancellationToken)
        {
            // Scope is read once into a local, which the focus check and both selection calls
            // below then use.
            var scope = Scope;
            await DialogRequest.ShowRoomNameEditorAsync(cancellationToken);

            // The caches are cleared after the dialog task completes, whether or not anything was
            // edited in the dialog.
            itemCache.ClearCache<RoomName>();
            itemCache.ClearCache<RoomNameDescription>();
            itemCache.ClearCache<RoomDrawingName>();

            // The type is compared exactly, so a focused subtype of Room also ends the method
            // here.
            if (scope.Focus.GetFocusedEntityType() != typeof(Room))
            {
                return;
            }

            var rooms = scope.For<Room>().Selection.Get();

            // With no selected rooms, SetAsync is never called.
            if (rooms.Empty())
            {
                return;
            }

            // Passes back the same rooms that were just read, so the selection itself stays the
            // same.
            await scope.For<Room>().Selection.SetAsync(rooms, cancellationToken);
        }
    }
}
