using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>The change-log window of one item reads the logs of its log type, limited to the item.</summary>
[Collection("VoQueryLegacyTests")]
public class LogViewWindowItemTests
{
    private sealed class LogWindow(Project project, Order order) : LogViewWindowItem(IntPtr.Zero, project, "ENUM_LOG_VIEW_TYPE_PURCHASE", order)
    {
        public LogViewWindowItemList Records => oLogWin;
    }

    [Fact]
    public void The_purchase_log_of_an_order_holds_only_that_orders_entries_newest_first()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name) VALUES (29, 2, 3, 'O-29', 'Chairs'), (29, 2, 4, 'O-30', 'Desks')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender_order_log (tender_id, agreement_id, order_id, time, username, field, old_value, new_value) VALUES " +
                "(29, 2, 3, '2026-01-01 10:00', 'ann', 'delivery_date', '', '2026-02-01'), " +
                "(29, 2, 3, '2026-01-02 10:00', 'bob', 'delivery_date', '2026-02-01', '2026-03-01'), " +
                "(29, 2, 4, '2026-01-03 10:00', 'cid', 'name', 'Desk', 'Desks')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var order = new Order(3, "O-29", "Chairs", 2, 29, new __Usual((object)project));

            // The consignation view's log command opens it through the starter, whose BuildWindow makes it so; it searches at once.
            var window = new LogWindow(project, order);

            Assert.Equal("bob", window.Records.ListView.GetItemAttributes(1).GetText(new __Symbol("User")));
            var records = window.Records.Items;
            Assert.Equal(2, records.Length);
            var newest = (LogRecordSimple)__Usual.ToObject(records[0]);
            Assert.Equal("bob", newest.User);
            Assert.Equal("O-29", newest.ItemNo);
            Assert.Equal("2026-03-01", newest.NewValue);
            Assert.Equal("ann", ((LogRecordSimple)__Usual.ToObject(records[1])).User);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_order_log WHERE tender_id = 29", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM tender_order WHERE tender_id = 29", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
