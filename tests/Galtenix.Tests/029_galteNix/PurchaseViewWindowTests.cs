using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using PurchaseViewWindow = Torvoza.Galtenix.PurchaseViewWindow;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// The purchase view opens on the purchase tree: the tender groups (shared by all projects), under
/// them the open project's tenders only, and under a tender its agreements with their orders (J067).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class PurchaseViewWindowTests
{
    private sealed class TenderOnlyProvider : IWindowCacheProvider
    {
        public WindowCache MidafenWindowCache => null;
        public WindowCache RdsWindowCache => null;
        public WindowCache ArticleTypeWindowCache => null;
        public WindowCache ArticleWindowCache => null;
        public WindowCache ArticleInstanceWindowCache => null;
        public WindowCache FunctionProgramWindowCache => null;
        public WindowCache SystemWindowCache => null;
        public WindowCache TenderWindowCache => null;
        public WindowCache ReportWindowCache => null;
    }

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
            project.WindowCacheProvider = new TenderOnlyProvider();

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
    /// <summary>J068: a tender group renamed on its tab window's detail page is renamed in the purchase tree.</summary>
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
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TenderRights = PermissionLevel.Write };
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            project.WindowCacheProvider = new TenderOnlyProvider();
            var window = new OpenPurchaseViewWindow(project);
            var group = (TenderGroup)XSharp.__Usual.ToObject(window.Tree.TreeView.GetItemAttributes(Symbol("TenderGroup2912")).Value);

            var tab = (PurchaseTabWindow)System.Activator.CreateInstance(tabWindowType, window, project)!;
            Assert.True(tab.Load(group, true));
            var page = (VO.Window)XSharp.__Usual.ToObject(tab.TabControl.GetTabPage(1));
            page.GetAllChildren().Select(u => XSharp.__Usual.ToObject(u)).OfType<VO.SingleLineEdit>().ElementAt(1).TextValue = "Office chairs";
            Assert.True(tab.Save());

            Assert.Contains("Office chairs", window.Tree.TreeView.GetItemAttributes(Symbol("TenderGroup2912")).TextValue);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM article_tender_structure WHERE level_id IN (2912, 2911)", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
