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
/// A legacy list window's "Export to Excel" and "Export to Word" (ListWindowCommon.Export2Excel,
/// Export2Word) write the list through ExcelListWriter/ExcelWrapperVO or WordListWriter/WordWrapper
/// into Excel or Word, started by their ProgIDs (the stand-ins under stubs/Excel and stubs/Word),
/// and hand the program to the user.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ListExportTests
{
    /// <summary>The change log of an order, newest first, in the log window's list.</summary>
    private static void WithOrderLog(int tenderId, Action<LogViewWindowItemList> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery($"INSERT INTO tender_order (tender_id, agreement_id, order_id, no, name) VALUES ({tenderId}, 2, 3, 'O-118', 'Chairs')", new ParamDictionary());
            executer.ExecuteNonQuery("INSERT INTO tender_order_log (tender_id, agreement_id, order_id, time, username, field, old_value, new_value) VALUES " +
                $"({tenderId}, 2, 3, '2026-01-01 10:00', 'ann', 'delivery_date', '', '007'), " +
                $"({tenderId}, 2, 3, '2026-01-02 10:00', 'bob', 'name', 'Chair', 'Chairs')", new ParamDictionary());
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var order = new Order(3, "O-118", "Chairs", 2, tenderId, new __Usual(project));
            var records = LogViewWindowItem.ReadLogRecords(LogViewWindowItem.BuildLogs(project, "ENUM_LOG_VIEW_TYPE_PURCHASE"), new SearchViewWindowResult(0, project), order);
            test(new LogViewWindowItemList(null, project) { Items = records, Caption = "Order log" });
        }
        finally
        {
            executer.ExecuteNonQuery($"DELETE FROM tender_order_log WHERE tender_id = {tenderId}", new ParamDictionary());
            executer.ExecuteNonQuery($"DELETE FROM tender_order WHERE tender_id = {tenderId}", new ParamDictionary());
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_log_list_goes_to_excel_under_its_caption_and_stamp_with_a_filtered_header_and_its_rows_as_shown()
    {
        WithOrderLog(118, list =>
        {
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
        });
    }

    [Fact]
    public void A_log_list_goes_to_word_as_a_heading_and_a_table_of_its_captioned_columns_with_the_stamp_in_the_footer()
    {
        WithOrderLog(119, list =>
        {
            Assert.True(list.Export2Word());

            var word = global::Word.Application.Started[^1];
            Assert.True(word.Visible && word.IsActive);
            var document = Assert.Single(word.Documents);
            Assert.Equal("Order log", document.Paragraphs[0]);
            Assert.Equal(-3, document.Styles[0]);
            Assert.Contains(global::Languages.Language.GetLang("LANG_GENERATED_BY_GALTENIX"), document.Sections[1].Footers[1].Range.Text);
            var table = Assert.Single(document.Tables);
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(7, table.Rows[0].Count);
            Assert.Equal(new[] { "bob", "Chair", "Chairs" }, new[] { 1, 4, 5 }.Select(c => table.Rows[1][c]));
            Assert.Equal(new[] { "ann", " ", "007" }, new[] { 1, 4, 5 }.Select(c => table.Rows[2][c]));
        });
    }
}
