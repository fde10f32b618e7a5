using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using XSharp;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// The Excel importers (013 ExcelUpdaterDialog.DoActions and its 029 subclasses, e.g. the
/// room-template update the client's legacy-dialog listener opens) log each sheet row through the
/// logger their CreateMsgLogger gives, then show it with ShowMessages: a summary box when the run
/// was clean, else the warning box and the full text log (GetWarningMessage) in a temp file opened
/// through the shell (shell32, not on Linux).
/// </summary>
[Collection("VoQueryLegacyTests")]
public class ImportMessageLogTests
{
    [Fact]
    public void The_text_log_gives_the_summary_then_errors_and_warnings_by_sheet_row_then_the_info()
    {
        var logger = new ImportAndUpdateMsgLogger("{0} imported, {1} updated");
        // DoActions starts one before the first data row, and each row calls NextRow.
        logger.RowNo = 4;
        logger.NextRow();
        logger.LogErr("Unknown code R-9");
        logger.NextRow();
        logger.LogWarning("Name cut");
        logger.LogErrNoRow("Sheet closed");
        logger.LogInfo("Done");

        var row = Language.GetLang("LANG_ROW");
        Assert.Equal("1 row\r\n\r\n2 " + Language.GetLang("LANG_ERRORS_FOUND") + ":\r\n[" + row + " 5] Unknown code R-9\r\nSheet closed\r\n" +
                     "\r\n\r\n" + Library_XSharp.Functions.StringMerge(Language.GetLang("LANG_NUMBER_OF_WARNINGS_FOUND"), "1") + ":\r\n[" + row + " 6] Name cut\r\n" +
                     "\r\n\r\nDone\r\n", logger.GetWarningMessage("1 row"));
        // A clean run's log holds the summary and the info only.
        Assert.Equal("2 rows\r\n\r\n", new MsgLogger().GetWarningMessage("2 rows"));
    }

    [Theory]
    [InlineData("import and update", "3 imported, 1 updated")]
    [InlineData("import", "3 imported")]
    [InlineData("update", "1 updated")]
    [InlineData("affected rows", "4 rows affected")]
    public void A_clean_run_shows_only_its_counts_in_an_info_box(string kind, string shown)
    {
        MsgLoggerShowsMessagesBase logger = kind switch
        {
            "import and update" => new ImportAndUpdateMsgLogger("{0} imported, {1} updated"),
            "affected rows" => new MsgLogger(),
            _ => new ImportOrUpdateMessageLogger("%1 imported", "%1 updated") { IsImporting = kind == "import" },
        };
        if (logger is ImportAndUpdateMsgLogger counts)
        {
            counts.IncreaseImportedRows(3);
            counts.IncreaseUpdatedRows(1);
        }
        else
        {
            logger.IncreaseAffectedRows(4);
        }
        var boxes = new List<VO.TextBox>();
        VO.TextBox.Answer = box => { boxes.Add(box); return VOGUIClasses.Functions.BOXREPLYOKAY; };
        try
        {
            logger.ShowMessages(null, "Import", Library_XSharp.Functions.StringMerge("%1 rows affected", logger.AffectedRows));
        }
        finally
        {
            VO.TextBox.Answer = null;
        }

        var box = Assert.Single(boxes);
        Assert.IsType<VO.InfoBox>(box);
        Assert.Equal("Import", box.Caption);
        Assert.Equal(shown, box.Text);
    }
}
