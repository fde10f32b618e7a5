using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.ProjectLibrary;

/// <summary>
/// The supplier register (opened from the TDB view's menu through SupplierViewWindowStarter)
/// lists the suppliers the search band finds, and a supplier added with New is stored and listed.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class SupplierRegisterTests
{
    private sealed class OpenSupplierViewWindow : SupplierViewWindow
    {
        public OpenSupplierViewWindow(Project project) : base(System.IntPtr.Zero, project) { }
        public SupplierListWindow List => oListWindow;
        public SupplierDetailTabWindow Detail => oDetailWindow;
    }

    [Fact]
    public void The_search_lists_the_matching_suppliers_and_a_new_one_is_stored_and_listed()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("DELETE FROM supplier WHERE name LIKE '%013S'", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO supplier (name, organization_no) VALUES ('Brick 013S', '2'), ('Acme 013S', '1'), ('Other', '3')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()) { TdbRights = PermissionLevel.Write };
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            var window = new OpenSupplierViewWindow(project);

            window.oSLE.TextValue = "013S";
            window.oSLE.ProcessEnter();
            Assert.Equal(new[] { "Acme 013S", "Brick 013S" },
                Enumerable.Range(1, window.List.ListView.ItemCount).Select(i => window.List.ListView.GetItemAttributes(i).GetText(new __Symbol("Name"))));

            window.Add();
            window.Detail.oDetailWin.oFirstControl.TextValue = "Crane 013S";
            window.Detail.Save();

            Assert.Equal(1L, executer.ExecuteScalar("SELECT count(*) FROM supplier WHERE name = 'Crane 013S'", new ParamDictionary()));
            Assert.Equal(3, window.List.ListView.ItemCount);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM supplier WHERE name LIKE '%013S'", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    /// <summary>
    /// The supplier chosen in the register's list opens in its tab window (SupplierDetailTabWindow, as the register
    /// makes it), which shows its contacts and its agreements on their pages; a contact added on its contacts page is stored.
    /// </summary>
    [Fact]
    public void The_suppliers_contacts_and_agreements_pages_list_its_contacts_and_agreements()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            executer.ExecuteNonQuery("INSERT INTO supplier (supplier_id, name) VALUES (1366, 'Desk 013S'); INSERT INTO supplier_contact (id, supplier_id, first_name, last_name) VALUES (1366, 1366, 'Kari', 'Nordmann'); " +
                "INSERT INTO tender (tender_id, project_id, name, tender_no) VALUES (1366, '1', 'Desks', '13.6-1'); INSERT INTO agreement (agreement_id, tender_id, supplier_id, name, no) VALUES (1366, 1366, 1366, 'Desk deal', 'A-136')", new ParamDictionary());
            var user = LegacyProject.Tester();
            user.TenderRights = PermissionLevel.Write;
            var project = LegacyProject.Open(executer, "1", user);
            ((AppData)project.AppData).InitActions(); // as the client's start fills the menu action table
            var window = new OpenSupplierViewWindow(project);
            window.oSLE.TextValue = "Desk 013S";
            window.oSLE.ProcessEnter();
            Assert.Single(window.List.Items);
            Assert.True(window.Detail.TabControl.SelectTab(new __Symbol("SUPPLIERCONTACTSLISTWINDOW")));

            Assert.True((bool)window.List.ListView.SelectItem(1)); // the supplier chosen in the list

            foreach (var (page, field, text) in new[] { ("SUPPLIERCONTACTSLISTWINDOW", "LastName", "Nordmann"), ("SUPPLIERAGREEMENTSLISTWINDOW", "agreement_no", "A-136") })
            {
                Assert.True(window.Detail.TabControl.SelectTab(new __Symbol(page)));
                window.Detail.TabSelect(new ControlNotifyEvent(window.Detail.TabControl)); // the tab control's event
                var list = ((ListWindowCommon)XSharp.__Usual.ToObject(window.Detail.TabControl.CurrentPage)).ListView;
                Assert.Equal(text, list.GetItemAttributes(1).GetText(new __Symbol(field)));
            }

            // Add on the contacts page's menu (1204) asks the contact's fields; OK stores the contact and lists it.
            Assert.True(window.Detail.TabControl.SelectTab(new __Symbol("SUPPLIERCONTACTSLISTWINDOW")));
            window.Detail.TabSelect(new ControlNotifyEvent(window.Detail.TabControl));
            var contacts = (SupplierContactsListWindow)XSharp.__Usual.ToObject(window.Detail.TabControl.CurrentPage);
            DialogWindow.Answer = shown =>
            {
                foreach (var (edit, value) in shown.GetAllChildren().Select(c => XSharp.__Usual.ToObject(c)).OfType<SingleLineEdit>().Zip(new[] { "Ola", "Hansen", "Buyer" }))
                    edit.Value = new __Usual(value);
                ((DynamicGUIDialog)shown).OKButton();
            };
            var menu = ((global::ContextMenu)contacts.ListView.ContextMenu).Menu;
            contacts.MenuInit(new __Usual(new MenuInitEvent(menu, contacts)));
            contacts.MenuCommand(new __Usual(new MenuCommandEvent(menu, 1204, contacts)));
            Assert.Equal("Hansen", executer.ExecuteScalar("SELECT last_name FROM supplier_contact WHERE supplier_id = @s AND first_name = @f AND position = @p",
                new ParamDictionary { { "s", 1366 }, { "f", "Ola" }, { "p", "Buyer" } }));
            Assert.Equal(2, contacts.ListView.ItemCount);
        }
        finally
        {
            DialogWindow.Answer = null;
            executer.ExecuteNonQuery("DELETE FROM agreement WHERE agreement_id = 1366; DELETE FROM tender WHERE tender_id = 1366; DELETE FROM supplier_contact WHERE supplier_id = 1366; " +
                "DELETE FROM supplier WHERE supplier_id = 1366", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
