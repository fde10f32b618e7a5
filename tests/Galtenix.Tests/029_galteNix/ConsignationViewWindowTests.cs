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
/// The consignation view opens on the orders to receive: locked orders only, with their agreement (J076).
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
            project.ConsignationManager = new ConsignationManager(project);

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
}
