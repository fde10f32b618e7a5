using System.Reflection;
using System.Runtime.CompilerServices;
using Desktop.Common.Events;
using Desktop.Rooms.RoomDialog;
using EquipmentStatus = Domain.EquipmentStatus;
using Galtenix.Client.GlobalEvents;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// Opening a room's equipment list through the project's room manager (as the rule runs and
/// tender windows open it): a list from a template opens as it is, a room without a list of the
/// kind is asked and gets a unique list; either way the client's room dialog opens on the room's
/// equipment-type list, which shows how the room now holds that list.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomEquipmentListTests
{
    /// <summary>
    /// The client's DialogEventListener with the test's items: it loads the requested room and passes the
    /// request on to the room dialog, whose view model takes it as the listener's LoadRoom gives it to an
    /// open dialog (the dialog's window is WPF).
    /// </summary>
    private sealed class Dialog(IDbItemBuilderFactory items)
    {
        private static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private readonly DialogEventListener listener = Listener(items);
        public readonly RoomDialogViewModel ViewModel = new(items, new NoWindowCaches(), null);

        private static DialogEventListener Listener(IDbItemBuilderFactory items)
        {
            var listener = (DialogEventListener)RuntimeHelpers.GetUninitializedObject(typeof(DialogEventListener));
            typeof(DialogEventListener).GetField("itemMapperBuilderFactory", Private)!.SetValue(listener, items);
            return listener;
        }

        public void Handle(RequestRoomDialogById<Domain.Room> request) =>
            typeof(DialogEventListener).GetMethod("OpenRoomDialogById", Private)!.MakeGenericMethod(typeof(Domain.Room)).Invoke(listener, new object[] { request });

        public void Show(RequestRoomDialog<Domain.Room> request) =>
            typeof(DialogEventListener).GetMethod("LoadRoom", Private)!.MakeGenericMethod(typeof(Domain.Room)).Invoke(null, new object[] { request, ViewModel });
    }

    [Fact]
    public void A_template_list_opens_as_it_is_and_a_room_without_one_gets_a_unique_list_once_asked()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        Dialog dialog = null;
        var questions = 0;
        VO.TextBox.Answer = box => { questions++; return VOGUIClasses.Functions.BOXREPLYYES; };
        int listType = 0, level = 0;
        try
        {
            listType = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Furniture-48') RETURNING id", new ParamDictionary());
            dialog = new Dialog(new NpgsqlTestItemBuilderFactory(executer));
            Messenger.GlobalMessenger.SubscribeTo<RequestRoomDialogById<Domain.Room>>(dialog.Handle);
            Messenger.GlobalMessenger.SubscribeTo<RequestRoomDialog<Domain.Room>>(dialog.Show);
            level = (int)executer.ExecuteScalar("INSERT INTO room_function_structure (project_id, no, name) VALUES ('48', '1', 'Ground floor') RETURNING id", new ParamDictionary());
            var templated = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.01', 'Office') RETURNING id", new ParamDictionary());
            var bare = (int)executer.ExecuteScalar($"INSERT INTO room (level, room_func_no, name) VALUES ({level}, '1.02', 'Store') RETURNING id", new ParamDictionary());
            executer.ExecuteNonQuery($"INSERT INTO room_equipment_type (room_id, equipment_list_type_id, type) VALUES ({templated}, {listType}, 2)", new ParamDictionary());
            var user = LegacyProject.Tester();
            user.EquipmentRights = PermissionLevel.FullAccess;
            var project = LegacyProject.Open(executer, "48", user);
            var manager = (RoomManager)project.RoomManager;
            var furniture = project.RoomPreferencesManager.EquipmentListTypeByID(listType);
            int TypeOf(int room) => (int)executer.ExecuteScalar($"SELECT COALESCE((SELECT type FROM room_equipment_type WHERE room_id = {room} AND equipment_list_type_id = {listType}), 0)", new ParamDictionary());

            void Shows(int room, EquipmentStatus status)
            {
                Assert.Equal(room, dialog.ViewModel.Room.Id);
                var lists = Assert.IsType<RoomEquipmentTypeListTabViewModel>(dialog.ViewModel.SelectedTab).Lists;
                Assert.Contains(new KeyValuePair<string, EquipmentStatus>("Furniture-48", status), lists);
            }

            manager.OpenRoomArticleQuantityWindow(new Room(templated, project), null, furniture, false);
            Assert.Equal(0, questions);
            Assert.Equal(2, TypeOf(templated));
            Shows(templated, EquipmentStatus.FromTemplate);

            manager.OpenRoomArticleQuantityWindow(new Room(bare, project), null, furniture, false);
            Assert.Equal(1, questions);
            Assert.Equal(1, TypeOf(bare));
            Shows(bare, EquipmentStatus.Unique);
        }
        finally
        {
            VO.TextBox.Answer = null;
            Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialogById<Domain.Room>>(dialog);
            Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialog<Domain.Room>>(dialog);
            executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {level}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM equipment_list_type WHERE id = {listType}", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
