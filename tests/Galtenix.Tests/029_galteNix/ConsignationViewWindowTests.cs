using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The consignation view opens on the orders to receive: locked orders only, with their agreement, and shows the
/// selected order's dynamic tabs (J076).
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
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.ConsignationManager = new ConsignationManager(project);
            project.WindowCacheProvider = new NoWindowCaches();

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
        }
    }

    /// <summary>
    /// J076: the view's tab window shows the order's tabs placed on "order" and on "consignation_order", each with the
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
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", LegacyProject.Tester()), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.ConsignationManager = new ConsignationManager(project);
            project.WindowCacheProvider = new NoWindowCaches { TenderWindowCache = cache };
            var window = new OpenConsignationViewWindow(project);
            var order = window.Items.Select(i => (Order)XSharp.__Usual.ToObject(i)).Single(o => o.ID == 2913);

            foreach (var (flagNo, value) in new[] { ("2913", "Dock 3"), ("2914", "All received") })
            {
                Assert.True(window.Tabs.TabControl.SelectTab(XSharp.RT.Functions.String2Symbol("DynTab_" + flagNo)));
                Assert.True(window.Tabs.Load(order, true));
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
        }
    }

    /// <summary>
    /// J076: an order's equipment list (ConsignationEquipmentWindow, through the offered article) holds one row an
    /// individual of the article's order occurrences, with what was received of it, from the manager's query.
    /// </summary>
    [Fact]
    public void The_orders_equipment_lists_each_individual_with_its_receipt()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (2915, '1', 'Lamps', '29.1-5'); INSERT INTO supplier (supplier_id, name) VALUES (2915, 'Lamp Ltd'); " +
                "INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2915, 2915, 2915, 'Lamp deal', 'A-5'); " +
                "INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name, locked) VALUES (2915, 2915, 2915, 'O-5', 'Sent', true); " +
                "INSERT INTO article (article_id, name, article_func_no) VALUES (2915, 'Desk lamp', '29.5'); INSERT INTO room (id, room_func_no, name) VALUES (2915, 'R-29.5', 'Office 5'); " +
                "INSERT INTO purchase_occurrence (occurrence_id, article_id, room_id, article_tender_id) VALUES (2915, 2915, 2915, 2915); " +
                "INSERT INTO agreement_occurrence (occurrence_id, agreement_id, tender_id, quantity, room_id, offered_article_id) VALUES (2915, 2915, 2915, 2, 2915, 2915); " +
                "INSERT INTO order_occurrence (occurrence_id, order_id, agreement_id, tender_id, quantity, room_id) VALUES (2915, 2915, 2915, 2915, 2, 2915); " +
                "INSERT INTO article_individual (individual_id, occurrence_id, no) VALUES (2915, 2915, '1'), (2916, 2915, '2'); " +
                "INSERT INTO consignation_equipment (occurrence_id, individual_id, comment, quantity) VALUES (2915, 2916, 'Scratched', 1)", new ParamDictionary());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", LegacyProject.Tester()), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.ConsignationManager = new ConsignationManager(project);
            project.WindowCacheProvider = new NoWindowCaches();
            var order = new OpenConsignationViewWindow(project).Items.Select(i => (Order)XSharp.__Usual.ToObject(i)).Single(o => o.ID == 2915);

            var equipment = new OfferedArticle(2915, project, null, null).GetConsignationOrderEquipment(order)
                .Select(u => (ConsignationOrderEquipment)XSharp.__Usual.ToObject(u)).ToList();

            Assert.Equal(new[] { "29.5.1", "29.5.2" }, equipment.Select(e => e.IndividNo));
            Assert.Equal(new[] { false, true }, equipment.Select(e => e.Received));
            Assert.Equal("Scratched", equipment[1].Comment);
            Assert.All(equipment, e => Assert.Equal("R-29.5", ((Room)e.OccursIn).RoomFunctionNumber));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM consignation_equipment WHERE occurrence_id = 2915; DELETE FROM purchase_occurrence WHERE occurrence_id = 2915; DELETE FROM room WHERE id = 2915; " +
                "DELETE FROM article WHERE article_id = 2915; DELETE FROM tender_order WHERE tender_id = 2915; DELETE FROM agreement WHERE agreement_id = 2915; " +
                "DELETE FROM tender WHERE tender_id = 2915; DELETE FROM supplier WHERE supplier_id = 2915", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
