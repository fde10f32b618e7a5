using Desktop.Common.Events;
using Desktop.Rooms.RoomTemplates.Commands;
using Domain;
using Frontend.Infrastructure.Notification;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.GalteNix;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Languages;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.DesktopRooms
{
    /// <summary>
    /// Updating room templates from Excel starts at 027's command: for a user who may write rooms
    /// it asks for the update dialog on the global messenger and then tells the room template
    /// lists to reload.
    /// </summary>
    [Collection("VoQueryLegacyTests")] // alone, so no other test's command reaches the listener or a room list
    public class RoomTemplateUpdateCommandTests
    {
        [Fact]
        public void The_command_requests_the_update_dialog_then_the_refresh_and_needs_write_rights_on_rooms()
        {
            var user = new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { RoomRights = PermissionLevel.Write };
            var command = new RoomTemplateUpdateCommand(new Mediator("test"), user);
            var published = new List<object>();
            Action<RequestUpdateRoomTemplateDialog> onDialog = m => { lock (published) published.Add(m); };
            Action<RefreshRoomTemplatesEvent> onRefresh = m => { lock (published) published.Add(m); };
            Messenger.GlobalMessenger.SubscribeTo(onDialog);
            Messenger.GlobalMessenger.SubscribeTo(onRefresh);
            try
            {
                Assert.True(command.CanExecute(null));
                command.Execute(null);

                Assert.True(SpinWait.SpinUntil(() => { lock (published) return published.Count == 2; }, 5000));
                Assert.IsType<RequestUpdateRoomTemplateDialog>(published[0]);
                Assert.IsType<RefreshRoomTemplatesEvent>(published[1]);

                user.RoomRights = PermissionLevel.Read;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                Messenger.GlobalMessenger.UnsubscribeFrom<RequestUpdateRoomTemplateDialog>(onDialog.Target);
                Messenger.GlobalMessenger.UnsubscribeFrom<RefreshRoomTemplatesEvent>(onRefresh.Target);
            }
        }

        /// <summary>
        /// The room-template update as the program runs it: the command's request, answered by the client's listener
        /// (AppControllerEventListener), opens RoomTemplateExcelUpdaterDialog; its file button takes the file the
        /// stand-in's file dialog gives. The dialog then asks through WPF's MessageBox, which does not load here: the
        /// test goes on with that file as a Yes does, with the dialog's own members. Start updates the templates found by code (name,
        /// and a text, a date and a number field of the form); a row with an unknown code is logged and the run rolled back.
        /// </summary>
        [Fact]
        public void The_update_from_an_excel_file_updates_the_templates_by_code_and_rolls_back_on_an_unknown_code()
        {
            using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
            using var kernel = ClientContainerTests.ClientKernel();
            var listener = kernel.Get<AppControllerEventListener>();
            var previousProject = ProjectBase.CurrentInstance;
            var file = Path.Combine(Path.GetTempPath(), "templates-59-" + Guid.NewGuid() + ".xlsx");
            int ward = 0, office = 0;
            var sql = (string text) => executer.ExecuteScalar(text, new ParamDictionary());
            var read = () => sql("SELECT string_agg(concat_ws(' ', s.name, (SELECT string_agg(coalesce(d.text_data, d.numeric_data::text), ' ' ORDER BY d.field_no) " +
                $"FROM rfp_data_std_room d WHERE d.room = s.id AND d.flag_no = 'U59')), '; ' ORDER BY s.room_func_no) FROM standard_room s WHERE s.id IN ({ward}, {office})");
            try
            {
                sql("INSERT INTO rfp_flag (flag_no, name) VALUES ('U59', 'Tech') ON CONFLICT DO NOTHING; " +
                    "INSERT INTO rfp_group (flag_no, group_no, group_label) VALUES ('U59', '1', 'Data') ON CONFLICT DO NOTHING; " +
                    "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('U59', '1', '1') ON CONFLICT DO NOTHING; " +
                    "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type, field_label) VALUES " +
                    "('U59', '1', '1', '1', 'C', 'Remark'), ('U59', '1', '1', '2', 'P', 'Inspected'), ('U59', '1', '1', '3', 'N', 'Sockets') ON CONFLICT DO NOTHING");
                // Templates draw their ids from room_id_seq, as StandardRoom.Save does.
                ward = (int)sql("INSERT INTO standard_room (id, room_func_no, name, template_type) VALUES (nextval('room_id_seq'), 'U59-1', 'Ward', 'R') RETURNING id");
                office = (int)sql("INSERT INTO standard_room (id, room_func_no, name, template_type) VALUES (nextval('room_id_seq'), 'U59-2', 'Office', 'R') RETURNING id");
                var user = LegacyProject.Tester();
                // As LegacyProject.Open, on application data without the Windows registry (the dialog reads preferences).
                Frontend.Infrastructure.DI.Container.NinjectInstance?.Rebind<ISqlExecuter>().ToConstant(executer);
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
                var project = new Project("", "59", "Project", new RegistrylessAppData(executer, user), () => executer);
                GALTENIX.WpfAppController.InitLegacyManagers(project);
                user.RoomRights = PermissionLevel.FullAccess;
                ProjectBase.CurrentInstance = project;
                project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(new Desktop.Common.DynGui.Manager.WindowCacheFactory(null!, executer, null!, () => user), user);
                listener.Subscribe();
                var header = new[] { new object?[] { Language.GetLang("LANG_CODE"), Language.GetLang("LANG_STANDARDROOMNAME"), "Tech - Data - Remark", "Tech - Data - Inspected", "Tech - Data - Sockets" } };
                var update = (object?[][] rows) =>
                {
                    PurchaseTabArticleTests.WriteWorkbook(file, "Templates", 1, header.Concat(rows).ToArray());
                    var boxes = new List<VO.TextBox>();
                    var log = "";
                    VO.TextBox.Answer = box => { boxes.Add(box); return VOGUIClasses.Functions.BOXREPLYOKAY; };
                    LegacyDialog.Open(() => new RoomTemplateUpdateCommand(new Mediator("rooms"), user).Execute(null), dialog =>
                    {
                        var window = (RoomTemplateExcelUpdaterDialog)dialog;
                        ExcelUpdater.ChooseFileAnsweringYes(window, file);
                        var closed = false;
                        window.DialogClosingEvent += (_, _) => closed = true;
                        ExcelUpdater.PressStart(window);
                        if (!closed)
                            ((VO.Button)window.GetControl("EndDialog")).Click(); // a run with errors leaves it open
                        log = ((MsgLoggerShowsMessagesBase)Member("oLogger").GetValue(window)!).GetWarningMessage(""); // the text log it opens
                    });
                    return string.Join("\n", boxes.Select(b => b.Text)) + "\n" + log;
                };

                update(new[] { new object?[] { "U59-1", "Ward A", "quiet", "2026-03-01", 4.0 }, new object?[] { "U59-2", "Office B", "bright", "2026-03-02", 6.5 } });
                Assert.Equal("Ward A quiet 20260301 4; Office B bright 20260302 6.5", read());

                var log = update(new[] { new object?[] { "U59-1", "Ward C", "loud", "2026-04-01", 8.0 }, new object?[] { "U59-9", "Nowhere", "dark", "2026-04-02", 1.0 } });
                Assert.Contains(Language.GetLang("LANG_ERROR_IMPORT_ROLLBACK"), log);
                Assert.Contains($"[{Language.GetLang("LANG_ROW")} 3] " + string.Format(Language.GetLang("LANG_COULD_NOT_FIND_A_STANDARD_ROOM_WITH"), Language.GetLang("LANG_CODE"), "U59-9"), log);
                Assert.Equal("Ward A quiet 20260301 4; Office B bright 20260302 6.5", read());

                // The form's columns under a header of four rows: tab, group, element (this form's has no label), field.
                header = new[] { new object?[] { null, null, "Tech", "Tech", "Tech" }, new object?[] { null, null, "Data", "Data", "Data" }, new object?[5],
                    new object?[] { Language.GetLang("LANG_CODE"), Language.GetLang("LANG_STANDARDROOMNAME"), "Remark", "Inspected", "Sockets" } };
                update(new[] { new object?[] { "U59-1", "Ward D", "calm", "2026-05-01", 2.0 } });
                Assert.Equal("Ward D calm 20260501 2; Office B bright 20260302 6.5", read());
            }
            finally
            {
                listener.Unsubscribe();
                VO.TextBox.Answer = null;
                ProjectBase.CurrentInstance = previousProject;
                File.Delete(file);
                sql($"DELETE FROM standard_room WHERE id IN ({ward}, {office})");
                Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
                VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            }
        }

        private static System.Reflection.FieldInfo Member(string name) =>
            typeof(ExcelUpdaterDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!;
    }
}
