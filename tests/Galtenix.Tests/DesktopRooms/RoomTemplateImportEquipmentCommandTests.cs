using Desktop.Common.Events;
using Desktop.Rooms.RoomTemplates.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.GalteNix;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Desktop.Dialog;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// Importing standard-room equipment from Excel starts at 027's command: it needs limited
    /// equipment rights (not room rights), asks for the import dialog, which the client's legacy-dialog
    /// listener opens (029 StandardRoomEquipmentExcelImportDialog), and then tells the room template lists
    /// to reload. The dialog places each row's article, on the equipment list and in the category the row names,
    /// in the template of the row's code.
    /// </summary>
    [Collection("VoQueryLegacyTests")]
    public class RoomTemplateImportEquipmentCommandTests
    {
        [Fact]
        public async Task The_command_opens_the_import_dialog_which_places_the_rows_in_their_templates_then_requests_the_refresh_and_needs_equipment_rights()
        {
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            var file = Path.Combine(Path.GetTempPath(), "equipment-59-" + Guid.NewGuid() + ".xlsx");
            PurchaseTabArticleTests.WriteWorkbook(file, "Equipment", 1,
                new object?[] { Language.GetLang("LANG_CODE"), Language.GetLang("LANG_ARTICLE_NO"), Language.GetLang("LANG_EQUIPMENT_LIST"), Language.GetLang("LANG_QUANTITY"), Language.GetLang("LANG_EQUIPMENT_CATEGORY") },
                new object?[] { "E-59A", "59.5", "Furniture-59", 2.0, "Beds" },
                new object?[] { "E-59B", "59.5", "Furniture-59", 3.0, "Beds" });
            var user = LegacyProject.Tester();
            user.RoomRights = PermissionLevel.Read;
            user.EquipmentRights = PermissionLevel.Limited;
            var command = new RoomTemplateImportEquipmentCommand(new Mediator("test"), user);
            var listener = new AppControllerEventListener(Messenger.GlobalMessenger);
            var previousProject = ProjectBase.CurrentInstance;
            var published = new List<object>();
            Action<RequestImportRoomTemplateEquipmentDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshRoomTemplatesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                executer.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES ('P59E', 1, 'Building'); INSERT INTO preferences (name, value) VALUES ('default-priority', '1'); " +
                    "INSERT INTO equipment_list_type (name) VALUES ('Furniture-59'); " +
                    "INSERT INTO equipment_list_category (name, equipment_list_type_id) VALUES ('Beds', currval('equipment_list_type_id_seq')); INSERT INTO article (no, name, article_func_no, price) VALUES ('59.5', 'Bed', '59.5', 10); " +
                    "INSERT INTO standard_room (id, room_func_no, name, template_type) VALUES (nextval('room_id_seq'), 'E-59A', 'Ward', 'E'), (nextval('room_id_seq'), 'E-59B', 'Lab', 'E')", new ParamDictionary());
                ProjectBase.CurrentInstance = LegacyProject.Open(executer, "P59E", user);
                listener.Subscribe();
                Assert.True(command.CanExecute(null));

                Task? execution = null;
                var shown = LegacyDialog.Open(() => execution = command.ExecuteAsync(null, CancellationToken.None), dialog =>
                {
                    ExcelUpdater.ChooseFileAnsweringYes((ExcelUpdaterDialog)dialog, file);
                    ExcelUpdater.PressStart((ExcelUpdaterDialog)dialog);
                });
                await execution!;

                Assert.IsType<StandardRoomEquipmentExcelImportDialog>(Assert.Single(shown));
                Assert.Equal("E-59A 2 Furniture-59 Beds; E-59B 3 Furniture-59 Beds", executer.ExecuteScalar("SELECT string_agg(concat_ws(' ', r.room_func_no, o.quantity::int, t.name, c.name), '; ' ORDER BY r.room_func_no) " +
                    "FROM standard_room_occurrence o JOIN standard_room r ON r.id = o.standard_room_id JOIN equipment_list_type t ON t.id = o.equipment_list_type_id " +
                    "LEFT JOIN equipment_list_category c ON c.id = o.category_id WHERE r.room_func_no LIKE 'E-59_'", new ParamDictionary()));
                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestImportRoomTemplateEquipmentDialog>(published[0]);
                Assert.IsType<RefreshRoomTemplatesEvent>(published[1]);

                user.EquipmentRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                listener.Unsubscribe();
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestImportRoomTemplateEquipmentDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomTemplatesEvent>(onRefresh.Target);
                ProjectBase.CurrentInstance = previousProject;
                File.Delete(file);
                executer.ExecuteNonQuery("DELETE FROM standard_room WHERE room_func_no LIKE 'E-59_'; DELETE FROM article WHERE no = '59.5'; " +
                    "DELETE FROM equipment_list_type WHERE name = 'Furniture-59'; DELETE FROM room_function_structure_name WHERE project_id = 'P59E'; DELETE FROM preferences WHERE name = 'default-priority'", new ParamDictionary());
                Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            }
        }
    }
}
