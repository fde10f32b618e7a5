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

namespace Galtenix.Tests.Office;

/// <summary>
/// J118: a legacy list window's "Export to Excel" (ListWindowCommon.Export2Excel) writes the list
/// through ExcelListWriter and ExcelWrapperVO into Excel, started by its ProgID (the stand-in
/// under stubs/Excel), and hands Excel to the user.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ListExportToExcelTests
{
    [Fact]
    public void A_log_list_goes_to_excel_under_its_caption_and_stamp_with_a_filtered_header_and_its_rows_as_shown()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name) VALUES (118, 2, 3, 'O-118', 'Chairs')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender_order_log (tender_id, agreement_id, order_id, time, username, field, old_value, new_value) VALUES " +
                "(118, 2, 3, '2026-01-01 10:00', 'ann', 'delivery_date', '', '007'), " +
                "(118, 2, 3, '2026-01-02 10:00', 'bob', 'name', 'Chair', 'Chairs')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var order = new Order(3, "O-118", "Chairs", 2, 118, new __Usual((object)project));
            var records = LogViewWindowItem.ReadLogRecords(LogViewWindowItem.BuildLogs(project, "ENUM_LOG_VIEW_TYPE_PURCHASE"), new SearchViewWindowResult(0, project), order);
            var list = new LogViewWindowItemList(null, project) { Items = records, Caption = "Order log" };

            Assert.True(list.Export2Excel());

            var excel = Excel.Application.Started[^1];
            Assert.True(excel.Visible);
            var sheet = excel.Workbooks[1].Worksheets[1];
            // The caption as the header, the export time and the program's stamp below it.
            Assert.Equal("Order log", sheet.CellAt(2, 1).Value);
            Assert.Equal(14, sheet.CellAt(2, 1).FontSize);
            Assert.NotNull(sheet.CellAt(3, 1).Value);
            Assert.NotNull(sheet.CellAt(4, 1).Value);
            // The column header with an auto filter, then the rows newest first, text kept as text.
            Assert.True(sheet.CellAt(6, 1).Bold && sheet.CellAt(6, 1).AutoFilter);
            Assert.Equal(7, Enumerable.Range(1, 8).Count(c => sheet.CellAt(6, c)?.Value != null));
            Assert.Equal(new object[] { "bob", "Chair", "Chairs" }, new[] { 2, 5, 6 }.Select(c => sheet.CellAt(7, c).Value));
            Assert.Equal(new object[] { "ann", " ", "007" }, new[] { 2, 5, 6 }.Select(c => sheet.CellAt(8, c).Value));
            Assert.Null(sheet.CellAt(9, 2));
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM tender_order_log WHERE tender_id = 118", new ParamDictionary());
            executer.ExecuteNonQuery("DELETE FROM tender_order WHERE tender_id = 118", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
