using Desktop.Common.Events;
using Desktop.Rooms.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// The room-name editor (J032) starts at 027's command: it asks for the editor dialog on the
    /// global messenger, then drops the cached room names, descriptions and drawing names and, while
    /// rooms have the focus, sets the selected rooms again so their views reload the names.
    /// </summary>
    public class OpenRoomNameEditorDialogCommandTests
    {
        private sealed class Cache : IItemCache
        {
            public List<Type> Cleared { get; } = new();
            public IEnumerable<T> Items<T>() where T : DbParametricItem, new() => throw new NotSupportedException();
            public void Preload<T>() where T : DbParametricItem, new() => throw new NotSupportedException();
            public bool ClearCache<T>() where T : DbParametricItem, new() { Cleared.Add(typeof(T)); return true; }
        }

        [Fact]
        public async Task The_editor_is_requested_then_the_name_caches_are_dropped_and_the_focused_rooms_selected_again()
        {
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write };
            var scope = new Mediator("test");
            var cache = new Cache();
            var command = new OpenRoomNameEditorDialogCommand(scope, cache, user);
            var room = new Room { Name = "Lab" };
            scope.For<Room>().Selection.Set(room);
            var reselected = new List<List<Room>>();
            Action<List<Room>> onSelected = rooms => reselected.Add(rooms);
            scope.For<Room>().Selection.Changed.After.AddHandler(onSelected);
            var requests = 0;
            Action<RequestRoomNameEditorDialog> onDialog = _ => Interlocked.Increment(ref requests);
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            try
            {
                Assert.True(command.CanExecute(null));

                await command.ExecuteAsync(null, CancellationToken.None);
                Assert.Equal(1, requests);
                Assert.Equal(new[] { typeof(RoomName), typeof(RoomNameDescription), typeof(RoomDrawingName) }, cache.Cleared);
                Assert.Empty(reselected);

                await scope.Focus.SetAsync(typeof(object), typeof(Room));
                await command.ExecuteAsync(null, CancellationToken.None);
                Assert.Same(room, Assert.Single(Assert.Single(reselected)));

                user.RoomRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomNameEditorDialog>(onDialog.Target);
                GC.KeepAlive(onSelected);
            }
        }
    }
}
