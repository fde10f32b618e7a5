using Desktop.Common.Commands;
using Desktop.Rooms.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Room = Domain.Room;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// The room-name editor starts at 027's ribbon command, made by the client's container: it asks for the
    /// editor dialog on the global messenger, which the client's legacy-dialog listener (AppControllerEventListener,
    /// subscribed as the client's start does) answers by opening the editor (RoomNameEditorViewWindow) on the current
    /// project; then it drops the cached room names, descriptions and drawing names and, while rooms have the focus,
    /// sets the selected rooms again so their views reload the names.
    /// </summary>
    [Collection("VoQueryLegacyTests")]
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
        public async Task The_editor_is_opened_by_the_clients_listener_then_the_name_caches_are_dropped_and_the_focused_rooms_selected_again()
        {
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            using var kernel = ClientContainerTests.ClientKernel();
            var previousProject = ProjectBase.CurrentInstance;
            Project? project = null;
            var scope = new Mediator("test");
            var cache = new Cache();
            // The scope of the rooms perspective the ribbon is made in; the cache records what the command drops.
            kernel.Rebind<Mediator>().ToConstant(scope);
            kernel.Rebind<IItemCache>().ToConstant(cache);
            var listener = kernel.Get<AppControllerEventListener>();
            try
            {
                executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES (@p, 1, @n)", new ParamDictionary { { "p", "P32R" }, { "n", "Building" } });
                var user = LegacyProject.Tester();
                ProjectBase.CurrentInstance = project = LegacyProject.Open(executer, "P32R", user);
                user.RoomRights = PermissionLevel.Write;
                listener.Subscribe();
                var command = kernel.Get<ICommandFactory>().Create<OpenRoomNameEditorDialogCommand>();
                var room = new Room { Name = "Lab" };
                scope.For<Room>().Selection.Set(room);
                var reselected = new List<List<Room>>();
                Action<List<Room>> onSelected = rooms => reselected.Add(rooms);
                scope.For<Room>().Selection.Changed.After.AddHandler(onSelected);
                Assert.True(command.CanExecute(null));

                Task? execution = null;
                var shown = LegacyDialog.Open(() => execution = command.ExecuteAsync(null, CancellationToken.None), _ => { });
                await execution!;
                Assert.IsType<RoomNameEditorViewWindow>(Assert.Single(shown));
                Assert.Equal(new[] { typeof(RoomName), typeof(RoomNameDescription), typeof(RoomDrawingName) }, cache.Cleared);
                Assert.Empty(reselected);

                await scope.Focus.SetAsync(typeof(object), typeof(Room));
                shown = LegacyDialog.Open(() => execution = command.ExecuteAsync(null, CancellationToken.None), _ => { });
                await execution;
                Assert.IsType<RoomNameEditorViewWindow>(Assert.Single(shown));
                Assert.Same(room, Assert.Single(Assert.Single(reselected)));
                GC.KeepAlive(onSelected);

                user.RoomRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                listener.Unsubscribe();
                ProjectBase.CurrentInstance = previousProject;
                if (project != null)
                    Messenger.GlobalMessenger.UnsubscribeFrom<Frontend.Infrastructure.CacheClearEvent>(project.AppData);
                executer.ExecuteNonQuery("DELETE FROM room_function_structure_name WHERE project_id = @p", new ParamDictionary { { "p", "P32R" } });
                Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            }
        }
    }
}
