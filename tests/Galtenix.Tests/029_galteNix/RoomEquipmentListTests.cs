using Desktop.Common.Events;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// Opening a room's equipment list through the project's room manager (J048, as the rule runs and
/// tender windows open it): a list from a template opens as it is, a room without a list of the
/// kind is asked and gets a unique list; either way the room dialog opens on that list.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RoomEquipmentListTests
{
    private sealed class Requests
    {
        public readonly List<RequestRoomDialogById<Domain.Room>> Received = new();
        public void Handle(RequestRoomDialogById<Domain.Room> request) => Received.Add(request);
    }

    [Fact]
    public void A_template_list_opens_as_it_is_and_a_room_without_one_gets_a_unique_list_once_asked()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var requests = new Requests();
        var questions = 0;
        Messenger.GlobalMessenger.SubscribeTo<RequestRoomDialogById<Domain.Room>>(requests.Handle);
        VO.TextBox.Answer = box => { questions++; return VOGUIClasses.Functions.BOXREPLYYES; };
        int listType = 0, level = 0;
        try
        {
            listType = (int)executer.ExecuteScalar("INSERT INTO equipment_list_type (name) VALUES ('Furniture-48') RETURNING id", new ParamDictionary());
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

            manager.OpenRoomArticleQuantityWindow(new Room(templated, project), null, furniture, false);
            Assert.Equal(0, questions);
            Assert.Equal(2, TypeOf(templated));

            manager.OpenRoomArticleQuantityWindow(new Room(bare, project), null, furniture, false);
            Assert.Equal(1, questions);
            Assert.Equal(1, TypeOf(bare));

            Assert.Equal(new[] { templated, bare }, requests.Received.Select(r => r.RoomId));
            Assert.All(requests.Received, r => Assert.Equal((RoomDialogTabType.EquipmentTypeList, listType), (r.DefaultTab, r.TabTypeId)));
        }
        finally
        {
            VO.TextBox.Answer = null;
            Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialogById<Domain.Room>>(requests);
            executer.ExecuteNonQuery($"DELETE FROM room WHERE level = {level}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM room_function_structure WHERE id = {level}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM equipment_list_type WHERE id = {listType}", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
