using System;
using System.IO;
using Integration.Office;
using Xunit;

namespace Galtenix.Tests.Office;

public class XlsxSpreadSheetTests
{
    [Fact]
    public void The_default_target_writes_an_xlsx_workbook_that_reads_back_cell_by_cell()
    {
        string path;
        using (var sheet = new CurrentSpreadSheetWrapper().GetCurrent())
        {
            Assert.IsType<XlsxSpreadSheet>(sheet);
            sheet.StartExcel();
            sheet.Writer.CreateAndActivateSheet("Rooms");
            sheet.Writer.FillText("Room list", 2, 24, true);
            var dataRow = sheet.Writer.FillHeader(new[,] { { "No", "Name", "Area" } }, true, true, true, 20);
            sheet.Writer.FormatColumns(new[] { "I", "L", "N" }, dataRow, 1, 2);
            sheet.Writer.FillData(new object[,] { { 1, "Hall", 12.5 }, { 2, "=A5&\"x\"", null } }, dataRow);
            sheet.Writer.FillData("Other", new object[,] { { "b2" } }, 2, 2, null);
            path = ((XlsxSpreadSheet)sheet).FilePath;
        }

        try
        {
            using var read = new XlsxSpreadSheet();
            Assert.True(read.SetFilePathToOpen(path, true));
            Assert.Equal(new[] { "Rooms", "Other" }, read.Reader.SheetNames);
            Assert.Equal("Room list", read.Reader.ReadOneRow(2, 1, 1)[0]);
            Assert.Equal(new object[] { "No", "Name", "Area" }, read.Reader.ReadOneRow(4, 1, 3));
            Assert.Equal(new object[] { 1.0, "Hall", 12.5 }, read.Reader.ReadOneRow(5, 1, 3));
            Assert.Equal(6, read.Reader.GetUsedRows());
            Assert.True(read.Reader.SetActiveSheet("Other"));
            Assert.Equal("b2", read.Reader.ReadOneRow(2, 2, 2)[0]);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void The_target_is_chosen_by_name_and_an_unknown_name_is_refused()
    {
        var wrapper = new CurrentSpreadSheetWrapper { CurrentTargetAsString = "csv" };

        Assert.IsType<CsvSpreadSheet>(wrapper.GetCurrent());
        Assert.IsType<ExcelWrapperBase>(wrapper.Get("COM"));
        Assert.Throws<ArgumentException>(() => wrapper.CurrentTargetAsString = "pdf");
    }
}
