using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using PurchaseViewWindow = Torvoza.Galtenix.PurchaseViewWindow;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The purchase view opens on the purchase tree: the tender groups (shared by all projects), under
/// them the open project's tenders only, and under a tender its agreements with their orders.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class PurchaseViewWindowTests
{
    /// <summary>The client's layouts of the dynamic tabs (its container's window cache manager) over the test database.</summary>
    private static IWindowCacheProvider ProgramsLayouts(NpgsqlTestExecuter executer, User user) =>
        new Desktop.Common.DynGui.DesktopWindowCacheManager(new Desktop.Common.DynGui.Manager.WindowCacheFactory(null!, executer, null!, () => user), user);

    private sealed class OpenPurchaseViewWindow : PurchaseViewWindow
    {
        public OpenPurchaseViewWindow(Project project) : base(System.IntPtr.Zero, project)
        {
        }

        public PurchaseTreeWindow Tree => oPurchaseTreeWindow;
    }

    private static XSharp.__Symbol Symbol(string name) => XSharp.RT.Functions.String2Symbol(name);

    [Fact]
    public void The_tree_holds_the_groups_the_projects_tenders_only_and_their_agreements_and_orders()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (2901, NULL, '29', 'Furniture', 'T'), (2902, 2901, '1', 'Chairs', 'S')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender (tender_id, tender_structure_id, project_id, name, tender_no) VALUES (2901, 2902, '1', 'Office chairs', '29.1-1'), (2902, 2902, '2', 'Other project', '29.1-2')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO supplier (supplier_id, name) VALUES (2901, 'Seating Ltd')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2901, 2901, 2901, 'Chair deal', 'A-1')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name) VALUES (2901, 2901, 2901, 'O-1', 'First chairs')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = ProgramsLayouts(executer, user);

            var window = new OpenPurchaseViewWindow(project);
            var tree = window.Tree.TreeView;
            var tender = tree.GetItemAttributes(Symbol("Tender2901"));
            Assert.NotNull(tender);
            Assert.Equal(Symbol("TenderGroup2902"), tender.Parent.NameSym);
            Assert.Equal(Symbol("TenderGroup2901"), tender.Parent.Parent.NameSym);
            Assert.Null(tree.GetItemAttributes(Symbol("Tender2902")));
            var order = tree.GetItemAttributes(Symbol("ORDER2901"));
            Assert.Equal(Symbol("Agreement2901"), order.Parent.NameSym);
            Assert.Equal("A-1 - Chair deal / Seating Ltd", order.Parent.TextValue);
            Assert.Same(tender, order.Parent.Parent);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_order WHERE tender_id = 2901", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM agreement WHERE agreement_id = 2901", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM tender WHERE tender_id IN (2901, 2902)", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM supplier WHERE supplier_id = 2901", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_tender_structure WHERE level_id IN (2902, 2901)", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
    /// <summary>A tender group renamed on its tab window's detail page is renamed in the purchase tree.</summary>
    [Theory]
    [InlineData(typeof(TenderSubGroupTabWindow))]
    [InlineData(typeof(TenderGroupTopLevelTabWindow))]
    public void A_group_renamed_on_its_detail_page_is_renamed_in_the_tree(System.Type tabWindowType)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (2911, NULL, '29', 'Furniture', 'T'), (2912, 2911, '1', 'Chairs', 'S')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO purchase_flag (flag_no, name, placement) VALUES ('2911', 'Notes', 'tendergroup'); INSERT INTO purchase_group (flag_no, group_no) VALUES ('2911', '1'); " +
                "INSERT INTO purchase_group_element (flag_no, group_no, group_element_no) VALUES ('2911', '1', '1'); INSERT INTO purchase_field (flag_no, group_no, group_element_no, field_no, field_label) VALUES ('2911', '1', '1', '1', 'Note')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TenderRights = PermissionLevel.Write };
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = ProgramsLayouts(executer, user);
            var window = new OpenPurchaseViewWindow(project);
            var group = (TenderGroup)XSharp.__Usual.ToObject(window.Tree.TreeView.GetItemAttributes(Symbol("TenderGroup2912")).Value);

            var tab = (PurchaseTabWindow)System.Activator.CreateInstance(tabWindowType, window, project)!;
            Assert.True(tab.Load(group, true));
            var page = (VO.Window)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(1));
            page.GetAllChildren().Select(u => XSharp.__Usual.ToObject(u)).OfType<VO.SingleLineEdit>().ElementAt(1).TextValue = "Office chairs";
            Assert.True(tab.Save());

            Assert.Contains("Office chairs", window.Tree.TreeView.GetItemAttributes(Symbol("TenderGroup2912")).TextValue);
            Assert.True(tab.TabControl.SelectTab(Symbol("DynTab_2911"))); // the group's tab from the program's layouts
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM purchase_flag WHERE flag_no = '2911'", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM article_tender_structure WHERE level_id IN (2912, 2911)", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    /// <summary>
    /// The purchase tree's context menu, as its MenuInit fills it for the chosen agreement, offers "add
    /// order" (1141); choosing it stores a new order of the agreement and shows it under the agreement.
    /// </summary>
    [Fact]
    public void The_trees_context_menu_adds_an_order_to_the_chosen_agreement()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (2921, NULL, '29', 'Furniture', 'T'), (2922, 2921, '2', 'Desks', 'S'); " +
                "INSERT INTO tender (tender_id, tender_structure_id, project_id, name, tender_no) VALUES (2921, 2922, '1', 'Desks', '29.2-1'); INSERT INTO supplier (supplier_id, name) VALUES (2921, 'Desk Ltd'); " +
                "INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (2921, 2921, 2921, 'Desk deal', 'A-2')", new ParamDictionary());
            var user = LegacyProject.Tester();
            user.TenderRights = PermissionLevel.Write;
            var project = LegacyProject.Open(executer, "1", user);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = ProgramsLayouts(executer, user);
            var tree = new OpenPurchaseViewWindow(project).Tree;
            var menu = (VO.Menu)XSharp.__Usual.ToObject(((VO.Control)tree.TreeView).ContextMenu);
            tree.TreeView.SelectItem(Symbol("Agreement2921"));

            tree.MenuInit(new VO.MenuCommandEvent(menu, 0, tree));
            Assert.Equal(global::Languages.Language.GetLang("LANG_ADD_ORDER"), menu.HyperLabel(1141).Caption);
            tree.MenuCommand(new VO.MenuCommandEvent(menu, 1141, tree));

            var orderId = executer.ExecuteScalar("SELECT order_id FROM tender_order WHERE agreement_id = 2921", new ParamDictionary());
            Assert.Equal(Symbol("Agreement2921"), tree.TreeView.GetItemAttributes(Symbol("ORDER" + orderId)).Parent.NameSym);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_order WHERE tender_id = 2921; DELETE FROM agreement WHERE agreement_id = 2921; DELETE FROM tender WHERE tender_id = 2921; " +
                "DELETE FROM supplier WHERE supplier_id = 2921; DELETE FROM article_tender_structure WHERE level_id IN (2922, 2921)", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    /// <summary>
    /// The tree's context menu, as its MenuInit fills it for the chosen item, makes a tender group under the purchase
    /// root (1141) and a sub group under that group (1189), each from the number and name given in the dialog it shows.
    /// </summary>
    [Fact]
    public void The_trees_context_menu_makes_a_tender_group_and_a_sub_group_under_it()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var user = LegacyProject.Tester();
            user.TenderRights = PermissionLevel.Write;
            var project = LegacyProject.Open(executer, "1", user);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = ProgramsLayouts(executer, user);
            var tree = new OpenPurchaseViewWindow(project).Tree;
            var menu = (VO.Menu)XSharp.__Usual.ToObject(((VO.Control)tree.TreeView).ContextMenu);
            void Make(int item, string no, string name) => Assert.Single(LegacyDialog.Open(() =>
            {
                tree.MenuInit(new VO.MenuCommandEvent(menu, 0, tree));
                tree.MenuCommand(new VO.MenuCommandEvent(menu, item, tree));
            }, dialog =>
            {
                var controls = ((VO.Window)dialog).GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).ToList();
                var edits = controls.OfType<VO.SingleLineEdit>().ToList();
                (edits[0].TextValue, edits[1].TextValue) = (no, name);
                controls.OfType<VO.PushButton>().Single(b => b.NameSym.ToString() == "OKBUTTON").Click();
            }));

            Assert.True(tree.TreeView.SelectItem(Symbol("PurchaseItem")));
            Make(1141, "94", "Lighting 2941");
            Make(1189, "1", "Lamps 2941"); // under the new group, which the tree chose

            Assert.Equal("94 Lighting 2941 T under none | 1 Lamps 2941 S under Lighting 2941", executer.ExecuteScalar("SELECT string_agg(s.no || ' ' || s.name || ' ' || s.type || ' under ' || " +
                "COALESCE(p.name, 'none'), ' | ' ORDER BY s.level_id) FROM article_tender_structure s LEFT JOIN article_tender_structure p ON p.level_id = s.parent WHERE s.name LIKE '% 2941'", new ParamDictionary()));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM article_tender_structure WHERE name = 'Lamps 2941'; DELETE FROM article_tender_structure WHERE name = 'Lighting 2941'", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
