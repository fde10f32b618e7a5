using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using galteNix;
using Xunit;
using IVulcanDialog = Desktop.Common.Dialogs.Legacy.IVulcanDialog;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The consignation view opens on the orders to receive: locked orders only, with their agreement, and shows the
/// selected order's dynamic tabs.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ConsignationViewWindowTests
{
    private sealed class OpenConsignationViewWindow : ConsignationViewWindow
    {
        public OpenConsignationViewWindow(Project project) : base(XSharp.__Usual._NIL, project)
        {
        }

        public XSharp.__Array Items => aItems;

        public ConsignationTabWindow Tabs => oTabWindow;
    }

    [Fact]
    public void The_order_list_holds_the_locked_orders_only()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2911, '1', 'Office chairs', '29.1-1')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO supplier (supplier_id, name) VALUES (2911, 'Seating Ltd')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2911, 2911, 2911, 'Chair deal', 'A-1')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name, locked) VALUES (2911, 2911, 2911, 'O-1', 'Sent', true), (2911, 2911, 2912, 'O-2', 'Draft', false)", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new RegistrylessAppData(executer, user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.ConsignationManager = new ConsignationManager(project);
            project.WindowCacheProvider = new NoWindowCaches();
            ProjectBase.CurrentInstance = project; // as the client's login sets it

            var window = new OpenConsignationViewWindow(project);

            var order = Assert.Single(window.Items.Select(i => (Order)XSharp.__Usual.ToObject(i)).Where(o => o.ID == 2911 || o.ID == 2912));
            Assert.Equal(2911, order.ID);
            Assert.Equal("O-1", order.No);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_order WHERE tender_id = 2911", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM agreement WHERE agreement_id = 2911", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM tender WHERE tender_id = 2911", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM supplier WHERE supplier_id = 2911", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
            ProjectBase.CurrentInstance = null;
        }
    }

    /// <summary>
    /// The view's tab window shows the order's tabs placed on "order" and on "consignation_order", each with the
    /// value stored for the order.
    /// </summary>
    [Fact]
    public void The_orders_tabs_show_its_order_and_consignation_values()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            var cache = new Domain.DynGui.WindowCache("Tender", true);
            foreach (var (flagNo, placement, value) in new[] { ("2913", "order", "Dock 3"), ("2914", "consignation_order", "All received") })
            {
                var flag = cache.CreateFlag();
                (flag.FlagNo, flag.Label, flag.Placement) = (flagNo, placement, placement);
                var group = flag.CreateGroup();
                group.GroupNo = "1";
                var element = group.CreateGroupElement();
                element.GroupElementNo = "1";
                var field = element.CreateField();
                (field.FieldNo, field.Label, field.Type) = ("1", "Note", Infrastructure.FieldDataType.Text);
                executer.ExecuteNonQuery("INSERT INTO purchase_flag (flag_no, placement) VALUES (@f, @p); INSERT INTO purchase_group (flag_no, group_no) VALUES (@f, '1'); " +
                    "INSERT INTO purchase_group_element (flag_no, group_no, group_element_no) VALUES (@f, '1', '1'); INSERT INTO purchase_field (flag_no, group_no, group_element_no, field_no) VALUES (@f, '1', '1', '1'); " +
                    "INSERT INTO order_data (tender_id, agreement_id, order_id, flag_no, group_no, group_element_no, field_no, text_data) VALUES (2913, 2913, 2913, @f, '1', '1', '1', @v)",
                    new ParamDictionary { { "f", flagNo }, { "p", placement }, { "v", value } });
            }
            executer.ExecuteNonQuery("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2913, '1', 'Desks', '29.1-3'); INSERT INTO supplier (supplier_id, name) VALUES (2913, 'Desk Ltd'); " +
                "INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2913, 2913, 2913, 'Desk deal', 'A-3'); " +
                "INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name, locked) VALUES (2913, 2913, 2913, 'O-3', 'Sent', true)", new ParamDictionary());
            var project = new Project("", "1", "Project", new RegistrylessAppData(executer, LegacyProject.Tester()), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.ConsignationManager = new ConsignationManager(project);
            project.WindowCacheProvider = new NoWindowCaches { TenderWindowCache = cache };
            ProjectBase.CurrentInstance = project; // as the client's login sets it
            var window = new OpenConsignationViewWindow(project);
            Assert.True(window.Tabs.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol("DynTab_2913")));

            ChooseRow(window.ListView, "No", "O-3"); // the order's row chosen in the list loads it into the tab window

            foreach (var (flagNo, value) in new[] { ("2913", "Dock 3"), ("2914", "All received") })
            {
                Assert.True(window.Tabs.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol("DynTab_" + flagNo)));
                window.Tabs.TabSelect(new VO.ControlNotifyEvent(window.Tabs.TabControl)); // the tab control's event
                var page = (VO.Window)XSharp.__Usual.ToObject(window.Tabs.TabControl.CurrentPage);
                Assert.Contains(value, page.GetAllChildren().Select(u => XSharp.__Usual.ToObject(u)).OfType<VO.SingleLineEdit>().Select(e => e.TextValue.ToString()));
            }
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM order_data WHERE order_id = 2913; DELETE FROM purchase_flag WHERE flag_no IN ('2913', '2914'); DELETE FROM tender_order WHERE tender_id = 2913; " +
                "DELETE FROM agreement WHERE agreement_id = 2913; DELETE FROM tender WHERE tender_id = 2913; DELETE FROM supplier WHERE supplier_id = 2913", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
            ProjectBase.CurrentInstance = null;
        }
    }

    /// <summary>
    /// The consignation view with order O-5 of two desk lamps, each an individual (bar codes B-29151, B-29152), the
    /// second received; gives the order's article list and equipment list (CONSIGNATIONOCCURRENCESPLITWINDOW) and the
    /// lamp's row in the article list.
    /// </summary>
    private static void WithOrdersLists(Action<ConsignationArticleWindow, ConsignationEquipmentWindow, PurchaseOccurrenceSplitWindow, OpenConsignationViewWindow> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        void Sql(string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());
        try
        {
            Sql("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2915, '1', 'Lamps', '29.1-5'); INSERT INTO supplier (supplier_id, name) VALUES (2915, 'Lamp Ltd'); " +
                "INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2915, 2915, 2915, 'Lamp deal', 'A-5'); " +
                "INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name, locked) VALUES (2915, 2915, 2915, 'O-5', 'Sent', true); " +
                "INSERT INTO article (article_id, name, article_func_no) VALUES (2915, 'Desk lamp', '29.5'); INSERT INTO room (id, room_func_no, name) VALUES (2915, 'R-29.5', 'Office 5'); " +
                "INSERT INTO offered_article (offered_article_id, tender_id, article_id, supplier_id, article_no, article_name) VALUES (2915, 2915, 2915, 2915, 'L-5', 'Lumo'); " +
                "INSERT INTO purchase_occurrence (occurrence_id, article_id, room_id, article_tender_id) VALUES (2915, 2915, 2915, 2915); " +
                "INSERT INTO agreement_occurrence (occurrence_id, agreement_id, tender_id, quantity, room_id, offered_article_id) VALUES (2915, 2915, 2915, 2, 2915, 2915); " +
                "INSERT INTO order_occurrence (occurrence_id, order_id, agreement_id, tender_id, quantity, room_id) VALUES (2915, 2915, 2915, 2915, 2, 2915); " +
                "INSERT INTO article_individual (individual_id, occurrence_id, no, barcode) VALUES (2915, 2915, '1', 'B-29151'), (2916, 2915, '2', 'B-29152'); " +
                "INSERT INTO consignation_equipment (occurrence_id, individual_id, comment, quantity) VALUES (2915, 2916, 'Scratched', 1)");
            var user = LegacyProject.Tester();
            user.ConsignationRights = PermissionLevel.FullAccess; // the equipment list's menu is for full access
            Container.NinjectInstance?.Rebind<ISqlExecuter>().ToConstant(executer);
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
            var project = new Project("", "1", "Project", new RegistrylessAppData(executer, user), () => executer);
            GALTENIX.WpfAppController.InitLegacyManagers(project);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = new NoWindowCaches();
            ProjectBase.CurrentInstance = project; // as the client's login sets it
            var window = new OpenConsignationViewWindow(project);
            Assert.True(window.Tabs.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol("CONSIGNATIONOCCURRENCESPLITWINDOW")));
            ChooseRow(window.ListView, "No", "O-5");
            var split = (PurchaseOccurrenceSplitWindow)XSharp.__Usual.ToObject(window.Tabs.TabControl.CurrentPage);

            test((ConsignationArticleWindow)split.GetPaneClient(1), (ConsignationEquipmentWindow)split.GetPaneClient(2), split, window);
        }
        finally
        {
            Sql("DELETE FROM consignation_equipment WHERE occurrence_id = 2915; DELETE FROM purchase_occurrence WHERE occurrence_id = 2915; DELETE FROM room WHERE id = 2915; " +
                "DELETE FROM offered_article WHERE offered_article_id = 2915; DELETE FROM article WHERE article_id = 2915; DELETE FROM tender_order WHERE tender_id = 2915; " +
                "DELETE FROM agreement WHERE agreement_id = 2915; DELETE FROM tender WHERE tender_id = 2915; DELETE FROM supplier WHERE supplier_id = 2915");
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
            ProjectBase.CurrentInstance = null;
        }
    }

    private static List<string> Column(VO.ListView list, string field) =>
        Enumerable.Range(1, list.ItemCount).Select(n => list.GetItemAttributes(n).GetText(XSharp.RT.Functions.String2Symbol(field))).ToList();

    /// <summary>The user chooses the row whose column shows the text (the list raises its change to the window).</summary>
    private static void ChooseRow(VO.ListView list, string field, string text) =>
        Assert.True((bool)list.SelectItem(Column(list, field).FindIndex(t => t.Trim() == text) + 1));

    /// <summary>
    /// The order's article list sums the lamp's equipment (two ordered, one received), and the equipment list
    /// below it, for the article chosen there, shows each individual with its receipt.
    /// </summary>
    [Fact]
    public void The_orders_article_list_sums_its_equipment_and_the_equipment_list_shows_each_individual()
    {
        WithOrdersLists((articles, equipment, split, window) =>
        {
            var lamp = (ConsignationOrderEquipmentAccumulated)XSharp.__Usual.ToObject(Assert.Single(articles.Items));
            Assert.Equal((2, 1, 10, "Lumo"), (lamp.OrderedQuantity, lamp.Quantity, lamp.StatusIndex, lamp.OfferedArticle.Name));

            Assert.True((bool)articles.ListView.SelectItem(1)); // the lamp chosen in the article list goes to the split window

            Assert.Equal(new[] { "29.5.1", "29.5.2" }, Column(equipment.ListView, "IndividNo"));
            Assert.Equal(new[] { "", "Scratched" }, Column(equipment.ListView, "Comment").Select(c => c.Trim()));
        });
    }

    /// <summary>
    /// The article list's specification command (1334) opens the offered article's window, built as its
    /// starter builds it (VulcanDialogService then shows it, a WPF frame): its tabs are drawn and it loads the article.
    /// </summary>
    [Fact]
    public void The_article_lists_specification_window_loads_the_offered_article()
    {
        WithOrdersLists((articles, equipment, split, window) =>
        {
            var lamp = (ConsignationOrderEquipmentAccumulated)XSharp.__Usual.ToObject(articles.Items[0]);
            var project = (Project)ProjectBase.CurrentInstance;
            project.WindowCacheProvider = new NoWindowCaches { ArticleWindowCache = new Domain.DynGui.WindowCache("Article", false) };
            var specification = new OfferedArticleSpesificationWindow(IntPtr.Zero, project, articles, default);

            Assert.True(specification.Load(lamp.OfferedArticle, false, false));
            Assert.EndsWith("(Lumo)", (string)specification.Caption);
        });
    }

    /// <summary>
    /// The equipment list's label command (3003) prints one label per chosen individual with its bar code.
    /// </summary>
    [Fact]
    public void The_equipment_lists_label_command_prints_a_label_per_chosen_individual()
    {
        string template = Path.Combine(XSharp.Core.Functions.WorkDir(), "label.lbx");
        File.WriteAllText(template, "");
        try
        {
            WithOrdersLists((articles, equipment, split, window) =>
            {
                articles.ListView.SelectItem(1); // the lamp chosen in the article list
                foreach (var row in new[] { 1, 2 })
                {
                    var item = equipment.ListView.GetItemAttributes(row);
                    item.Selected = true; // the user picks both rows
                    equipment.ListView.SetItemAttributes(item);
                }

                equipment.MenuCommand(new VO.MenuCommandEvent((VO.Menu)XSharp.__Usual.ToObject(equipment.ListView.ContextMenu), 3003, equipment));

                var labels = BrssCom.Document.Output.Where(l => l.Barcodes[0].StartsWith("B-2915")).ToList();
                Assert.Equal(new[] { "B-29151", "B-29152" }, labels.Select(l => l.Barcodes[0]));
                Assert.Equal(new[] { "29.5.1", "29.5.2" }, labels.Select(l => l.Texts["IndividNo"]));
            });
        }
        finally
        {
            File.Delete(template);
        }
    }

    /// <summary>The view's menu item run for the chosen order (as VO sends it); user acts on the dialog its starter opens.</summary>
    private static IVulcanDialog RunMenuItem(OpenConsignationViewWindow window, int item, Action<IVulcanDialog> user) => Assert.Single(LegacyDialog.Open(
        () => window.MenuCommand(new VO.MenuCommandEvent((VO.Menu)window.Menu, item, window)), user));

    /// <summary>
    /// The view's equipment search item (1257) opens the search for the chosen order through its starter: its
    /// option pane's search button finds the order's equipment.
    /// </summary>
    [Fact]
    public void The_equipment_search_for_the_chosen_order_finds_its_equipment()
    {
        WithOrdersLists((articles, equipment, split, window) =>
        {
            var found = new List<string>();

            var search = RunMenuItem(window, 1257, dialog =>
            {
                var options = (VO.Window)((ConsignationEquipmentSearchWindow)dialog).GetPaneClient(1);
                options.ButtonClick(new VO.ControlEvent(options.GetAllChildren().Select(u => XSharp.__Usual.ToObject(u)).OfType<VO.PushButton>().Single()));
                found = Column(((ConsignationEquipmentSearchWindow)dialog).ListView, "IndividBarCode");
            });

            Assert.IsType<ConsignationEquipmentSearchWindow>(search);
            Assert.Equal(new[] { "B-29151", "B-29152" }, found.OrderBy(b => b));
        });
    }

    /// <summary>
    /// A change of the chosen order is logged by the database (no window of the build edits an order's own row,
    /// so the order the view's list gives is changed through 030 Order); the view's log item (3004) opens its purchase log
    /// through its starter (for a project with level names): it holds only that order's entries, newest first.
    /// </summary>
    [Fact]
    public void The_log_item_shows_the_changes_of_the_chosen_order()
    {
        using var db = new NpgsqlTestExecuter(TestDatabase.Open());
        var order = new ParamDictionary { { "p", "1" }, { "level", "Building" }, { "o", 2915 }, { "other", 2916 } };
        db.ExecuteNonQuery("INSERT INTO room_function_structure_name (project_id, no, name) VALUES (@p, 1, @level); " +
            "INSERT INTO tender_order_log (tender_id, agreement_id, order_id, time, username, field, old_value, new_value) VALUES " +
            "(@o, @o, @o, '2026-01-01 10:00', 'ann', 'delivery_date', '', '2026-02-01'), (@o, @o, @other, '2026-01-03 10:00', 'cid', 'name', 'Desk', 'Desks')", order);
        try
        {
            WithOrdersLists((articles, equipment, split, window) =>
            {
                var chosen = (Order)window.GetSelectedDBRecord();
                chosen.ConsignationComment = "Dock 3";
                Assert.True(chosen.Save());
                var rows = new List<string>();

                var log = RunMenuItem(window, 3004, dialog =>
                {
                    var list = (LogViewWindowItemList)typeof(LogViewWindowItem).GetField("oLogWin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(dialog)!;
                    rows = Enumerable.Range(1, list.ListView.ItemCount).Select(n => string.Join(" ", new[] { "User", "What", "OldValue", "NewValue" }
                        .Select(c => list.ListView.GetItemAttributes(n).GetText(XSharp.RT.Functions.String2Symbol(c)).Trim()))).ToList();
                });

                Assert.IsType<LogViewWindowItem>(log);
                Assert.Equal(new[] { db.ExecuteScalar("SELECT current_user", new ParamDictionary()) + " consignation_comment  Dock 3", "ann delivery_date  2026-02-01" }, rows);
            });
        }
        finally
        {
            db.ExecuteNonQuery("DELETE FROM tender_order_log WHERE tender_id = @o; DELETE FROM room_function_structure_name WHERE project_id = @p", order);
        }
    }

    /// <summary>
    /// The list's edit item (3002) run for its chosen rows: the user gives the status and the comment in the dialog the
    /// list opens (ticking both first when it edits several rows at once) and presses OK.
    /// </summary>
    private static void Edit(DBRecordListWindow list, bool several, string status, string comment)
    {
        VO.DialogWindow.Answer = dialog =>
        {
            var controls = dialog.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).ToList();
            if (several)
                foreach (var tick in controls.OfType<VO.CheckBox>().Take(2)) // the ticks of the status and the comment rows
                {
                    tick.Checked = true;
                    tick.Click();
                }
            var combo = controls.OfType<VO.ComboBox>().Single();
            combo.Value = status;
            dialog.ListBoxSelect(new VO.ControlEvent(combo)); // the combo box's event
            var edit = controls.OfType<VO.MultiLineEdit>().Single();
            edit.TextValue = comment;
            dialog.EditChange(new VO.ControlEvent(edit)); // the edit's event
            controls.OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == "OK").Click();
        };
        try
        {
            list.MenuCommand(new VO.MenuCommandEvent((VO.Menu)XSharp.__Usual.ToObject(list.ListView.ContextMenu), 3002, list));
        }
        finally
        {
            VO.DialogWindow.Answer = null;
        }
    }

    /// <summary>The order's consignation statuses (Complete, Damaged) while the test runs.</summary>
    private static void WithStatuses(Action<NpgsqlTestExecuter> test)
    {
        using var db = new NpgsqlTestExecuter(TestDatabase.Open());
        db.ExecuteNonQuery("INSERT INTO consignation_equipment_status_option (status, position) VALUES ('Complete', 1), ('Damaged', 2)", new ParamDictionary());
        try
        {
            test(db);
        }
        finally
        {
            db.ExecuteNonQuery("DELETE FROM consignation_equipment_status_option WHERE status IN ('Complete', 'Damaged')", new ParamDictionary());
        }
    }

    private static string Receipts(NpgsqlTestExecuter db) => (string)db.ExecuteScalar(
        "SELECT string_agg(individual_id || ' ' || status || ' ' || comment, ', ' ORDER BY individual_id) FROM consignation_equipment WHERE occurrence_id = @o",
        new ParamDictionary { { "o", 2915 } });

    /// <summary>
    /// The equipment list's edit (3002) saves the status and comment given for the chosen row, and for both rows
    /// chosen at once (the one not yet received is received with them).
    /// </summary>
    [Fact]
    public void The_equipment_lists_edit_saves_one_row_and_several_rows_at_once()
    {
        WithStatuses(db => WithOrdersLists((articles, equipment, split, window) =>
        {
            articles.ListView.SelectItem(1); // the lamp chosen in the article list
            Assert.True((bool)equipment.ListView.SelectItem(2));

            Edit(equipment, false, "Damaged", "Dented");

            Assert.Equal("2916 Damaged Dented", Receipts(db));
            Assert.True((bool)equipment.ListView.SelectItem(1)); // the user adds the other row to the choice

            Edit(equipment, true, "Complete", "Checked");

            Assert.Equal("2915 Complete Checked, 2916 Complete Checked", Receipts(db));
        }));
    }

    /// <summary>
    /// The article list's edit (3002) gives the status and comment to all equipment of the chosen article, the
    /// part not yet received being received with it; the equipment pane shows the edit.
    /// </summary>
    [Fact]
    public void The_article_lists_edit_saves_all_equipment_of_the_article()
    {
        WithStatuses(db => WithOrdersLists((articles, equipment, split, window) =>
        {
            Assert.True((bool)articles.ListView.SelectItem(1)); // the lamp

            Edit(articles, true, "Damaged", "Boxed");

            Assert.Equal("2915 Damaged Boxed, 2916 Damaged Boxed", Receipts(db));
            Assert.Equal(new[] { "Boxed", "Boxed" }, Column(equipment.ListView, "Comment").Select(c => c.Trim()));
        }));
    }
}
