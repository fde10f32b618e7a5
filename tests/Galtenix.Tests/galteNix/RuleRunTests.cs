using Desktop.Common.Commands;
using Desktop.Common.Events;
using Galtenix.Client.GlobalEvents;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using Xunit;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// An integrity rule run. The rule list (IntegrityRuleListWindow), opened for a project with level names by
/// the rooms ribbon's integrity-rules command (made by the client's container), whose request the client's legacy-dialog
/// listener (AppControllerEventListener, subscribed as the client's start does) answers, shows the rules; the rule
/// chosen there and double-clicked shows the rule (RuleRunDialog); its under- or over-programmed button runs it: the
/// result window (RuleRunWindowDialog) checks each top level of the project (check_rule_in_level) into its room/article
/// list. Closing the list ends the dialog service's wait.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class RuleRunTests
{
    private static string Rows(VO.ListView list) => string.Join(" ", Enumerable.Range(1, list.ItemCount).Select(n => list.GetItemAttributes(n))
        .Select(i => i.GetText(new __Symbol("room_id")) + ":" + i.GetText(new __Symbol("article_id"))).OrderBy(s => s));

    private static int Id(NpgsqlTestExecuter db, string sql, ParamDictionary? values = null) => (int)db.ExecuteScalar(sql + " RETURNING id", values ?? new ParamDictionary());

    [Theory]
    // Under-programmed (as written) and over-programmed (reverse): a number compared article by article, the room with a
    // yes requirement and no such article / such an article in a room without yes, the count of such articles (by quantity).
    [InlineData("number", false, "lab:socket")]
    [InlineData("number", true, "office:socket")]
    [InlineData("yes/no", false, "lab:")]
    [InlineData("yes/no", true, "office:sink")]
    [InlineData("count", false, "lab:")]
    [InlineData("count", true, "")]
    public void A_rule_run_lists_the_rooms_and_articles_that_break_the_rule(string kind, bool reverse, string expected)
    {
        using var db = new NpgsqlTestExecuter(TestDatabase.Open());
        using var kernel = ClientContainerTests.ClientKernel();
        // The scope of the rooms perspective the ribbon is made in.
        kernel.Rebind<Frontend.Infrastructure.Notification.Mediator>().ToConstant(new Frontend.Infrastructure.Notification.Mediator("rooms"));
        var listener = kernel.Get<AppControllerEventListener>();
        var previousProject = ProjectBase.CurrentInstance;
        int top = 0;
        try
        {
            foreach (var sql in new[] {
                "INSERT INTO rfp_flag (flag_no) VALUES ('R39') ON CONFLICT DO NOTHING", "INSERT INTO article_flag (flag_no) VALUES ('A39') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group (flag_no, group_no, group_label) VALUES ('R39', '1', 'Power') ON CONFLICT DO NOTHING",
                "INSERT INTO article_group (flag_no, group_no) VALUES ('A39', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('R39', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO article_group_element (flag_no, group_no, group_element_no) VALUES ('A39', '1', '1') ON CONFLICT DO NOTHING",
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type, field_label) VALUES ('R39', '1', '1', '1', 'N', 'Sockets'), ('R39', '1', '1', '2', 'l', 'Water') ON CONFLICT DO NOTHING",
                "INSERT INTO article_field (flag_no, group_no, group_element_no, field_no, type) VALUES ('A39', '1', '1', '1', 'N'), ('A39', '1', '1', '2', 'l') ON CONFLICT DO NOTHING" })
                db.ExecuteNonQuery(sql, new ParamDictionary());
            db.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES (@p, 1, @n)", new ParamDictionary { { "p", "P39" }, { "n", "Building" } });
            top = Id(db, "INSERT INTO room_function_structure (project_id, no, name) VALUES ('P39', '1', 'House')");
            var floor = Id(db, "INSERT INTO room_function_structure (project_id, no, name, parent) VALUES ('P39', '1', 'Floor', @top)", new ParamDictionary { { "top", top } });
            var lab = Id(db, "INSERT INTO room (level, room_func_no, name, rfp_type) VALUES (@floor, '1.1', 'Lab', 1)", new ParamDictionary { { "floor", floor } });
            var office = Id(db, "INSERT INTO room (level, room_func_no, name, rfp_type) VALUES (@floor, '1.2', 'Office', 1)", new ParamDictionary { { "floor", floor } });
            var socket = (int)db.ExecuteScalar("INSERT INTO article (no, name) VALUES ('S39', 'Socket') RETURNING article_id", new ParamDictionary());
            var sink = (int)db.ExecuteScalar("INSERT INTO article (no, name) VALUES ('W39', 'Sink') RETURNING article_id", new ParamDictionary());
            var names = new Dictionary<string, string> { [$"{lab}:"] = "lab:", [$"{office}:"] = "office:", [$"{socket}"] = "socket", [$"{sink}"] = "sink", [""] = "" };
            // The lab needs 4 sockets and water, the office 2 sockets; a socket box gives 3, the office has two sinks.
            db.ExecuteNonQuery(@"INSERT INTO rfp_data_room (room, flag_no, group_no, group_element_no, field_no, numeric_data, logical_data) VALUES
                (@lab, 'R39', '1', '1', '1', 4, NULL), (@lab, 'R39', '1', '1', '2', NULL, true), (@office, 'R39', '1', '1', '1', 2, NULL);
              INSERT INTO article_data (article_id, flag_no, group_no, group_element_no, field_no, numeric_data, logical_data) VALUES
                (@socket, 'A39', '1', '1', '1', 3, NULL), (@sink, 'A39', '1', '1', '2', NULL, true);
              INSERT INTO occurrence (article_id, room_id, quantity) VALUES (@socket, @lab, 1), (@socket, @office, 1), (@sink, @office, 2)",
                new ParamDictionary { { "lab", lab }, { "office", office }, { "socket", socket }, { "sink", sink } });
            var rule = kind switch
            {
                "number" => Id(db, "INSERT INTO rfp_article_constraint (rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no, article_flag_no, article_group_no, article_group_element_no, article_field_no, operator, severity) VALUES ('R39', '1', '1', '1', 'A39', '1', '1', '1', '>=', 2)"),
                "yes/no" => Id(db, "INSERT INTO rfp_article_constraint (rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no, article_flag_no, article_group_no, article_group_element_no, article_field_no, operator, severity) VALUES ('R39', '1', '1', '2', 'A39', '1', '1', '2', '', 1)"),
                _ => Id(db, "INSERT INTO rfp_article_constraint (rfp_flag_no, rfp_group_no, rfp_group_element_no, rfp_field_no, article_flag_no, article_group_no, article_group_element_no, article_field_no, count_down, operator, severity) VALUES ('R39', '1', '1', '1', 'A39', '1', '1', '2', true, '', 3)"),
            };
            var user = LegacyProject.Tester();
            var project = LegacyProject.Open(db, "P39", user);
            ProjectBase.CurrentInstance = project;
            listener.Subscribe();
            // Rights after the start (the room manager reads the Windows registry for room users); the layouts follow them.
            (user.RoomRights, user.EquipmentRights) = (Domain.PermissionLevel.Read, Domain.PermissionLevel.Read);
            project.WindowCacheProvider = new Desktop.Common.DynGui.DesktopWindowCacheManager(
                new Desktop.Common.DynGui.Manager.WindowCacheFactory(null!, db, null!, () => user), user);

            var shownRule = "";
            RuleRunWindowDialog? run = null;
            VO.DialogWindow.Answer = shown =>
            {
                if (shown is RuleRunDialog choice) // the user reads the rule and presses the way to run it
                {
                    var controls = choice.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).ToList();
                    shownRule = string.Join(" | ", controls.OfType<VO.MultiLineEdit>().Select(e => (string)e.TextValue));
                    controls.OfType<VO.PushButton>().Single(b => b.NameSym.ToString().Equals(reverse ? "RunOver" : "RunUnder", StringComparison.OrdinalIgnoreCase)).Click();
                }
                else
                    run = (RuleRunWindowDialog)shown;
            };
            var command = kernel.Get<ICommandFactory>().Create<RequestDialogCommand<RequestIntegrityRuleDialog>>();
            var shown = LegacyDialog.Open(() => command.Execute(null), dialog =>
            {
                var rules = (IntegrityRuleListWindow)dialog;
                Assert.True((bool)rules.ListView.SelectItem(Enumerable.Range(1, rules.ListView.ItemCount).Single(n => rules.ListView.GetItemAttributes(n).GetText(new __Symbol("ID")).Trim() == rule.ToString())));
                rules.ListViewMouseButtonDoubleClick(new VO.ListViewMouseEvent { Control = rules.ListView }); // the chosen rule double-clicked
            });

            if (kind == "number")
                Assert.Contains("Power - Sockets", shownRule);
            Assert.IsType<IntegrityRuleListWindow>(Assert.Single(shown));
            // The result window's list (the dialog keeps it in a private field).
            var window = (RuleRunWindow)typeof(RuleRunWindowDialog).GetField("oRuleRunWin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(run)!;
            string Named(string row) => names[row[..(row.IndexOf(':') + 1)]] + names[row[(row.IndexOf(':') + 1)..]];
            Assert.Equal(expected, string.Join(" ", Rows(window.ListView).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Named)));

            if (kind == "number" && !reverse)
            {
                // The row's RFP item on its context menu asks for the room's dialog (published for the client's listener).
                var requested = new List<RequestRoomDialogById<Domain.Room>>();
                Action<RequestRoomDialogById<Domain.Room>> onRequest = r => { lock (requested) requested.Add(r); };
                Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.SubscribeTo(onRequest);
                try
                {
                    user.EquipmentRights = Domain.PermissionLevel.Write; // the menu's items are for those who may edit equipment
                    Assert.True((bool)window.ListView.SelectItem(1));
                    var menu = (RuleRunWindowMenu)window.ListView.ContextMenu;
                    window.MenuInit(new __Usual(new VO.MenuInitEvent(menu, window)));
                    window.MenuCommand(new __Usual(new VO.MenuCommandEvent(menu, menu.GetItemID("EDITRFP"), window)));
                    Assert.True(SpinWait.SpinUntil(() => { lock (requested) return requested.Count == 1; }, 5000));
                    Assert.Equal(lab, requested[0].RoomId);
                    // The row no longer selected when the item fires: the command still ends.
                    window.ListView.DeselectAll();
                    window.MenuCommand(new __Usual(new VO.MenuCommandEvent(menu, menu.GetItemID("EDITRFP"), window)));
                }
                finally
                {
                    Frontend.Infrastructure.Notification.Messenger.GlobalMessenger.UnsubscribeFrom<RequestRoomDialogById<Domain.Room>>(onRequest.Target!);
                }
            }
        }
        finally
        {
            listener.Unsubscribe();
            ProjectBase.CurrentInstance = previousProject;
            VO.DialogWindow.Answer = null;
            db.ExecuteNonQuery("DELETE FROM rfp_article_constraint WHERE rfp_flag_no = 'R39'; DELETE FROM occurrence WHERE room_id IN (SELECT r.id FROM room r JOIN room_function_structure f ON f.id = r.level WHERE f.project_id = 'P39')", new ParamDictionary());
            db.ExecuteNonQuery("DELETE FROM article WHERE no IN ('S39', 'W39');", new ParamDictionary());
            db.ExecuteNonQuery("SELECT delete_room_level(@top)", new ParamDictionary { { "top", top } });
            db.ExecuteNonQuery("DELETE FROM room_function_structure_name WHERE project_id = @p", new ParamDictionary { { "p", "P39" } });
            Frontend.Infrastructure.DI.Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
