using System.Globalization;
using System.IO;
using Integration.Office;
using Xunit;

namespace Galtenix.Tests.Office;

public class CsvSpreadSheetTests
{
    [Fact]
    public void List_export_writes_title_header_and_formatted_rows_to_the_csv_file()
    {
        string path;
        using (var sheet = new CsvSpreadSheet(CultureInfo.InvariantCulture))
        {
            sheet.StartExcel();
            sheet.Writer.FillText("Rooms", 2, 24, true);
            sheet.Writer.FillText("generated", 3, 14);
            var dataRow = sheet.Writer.FillHeader(new[,] { { "No", "Name", "Area" } }, true, true, true, 20);
            sheet.Writer.FormatColumns(new[] { "I", "L", "N" }, dataRow, 1, 2);
            sheet.Writer.FillData(new object[,] { { 1.0, "Hall, west", 12.5 }, { 2.0, "Say \"hi\"", null } }, dataRow);
            path = sheet.FilePath;
        }

        try
        {
            Assert.Equal(
                ",,\r\nRooms,,\r\ngenerated,,\r\n,,\r\nNo,Name,Area\r\n1,\"Hall, west\",12.5\r\n2,\"Say \"\"hi\"\"\",\r\n",
                File.ReadAllText(path));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void An_existing_file_is_read_back_and_a_missing_one_is_refused()
    {
        var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
        File.WriteAllText(path, "a;b\r\n\"x;y\";2\r\n");
        try
        {
            using var sheet = new CsvSpreadSheet(CultureInfo.InvariantCulture);
            Assert.False(sheet.SetFilePathToOpen(path + ".missing", true));
            Assert.True(sheet.SetFilePathToOpen(path, true));

            Assert.Equal(2, sheet.Reader.GetUsedRows());
            Assert.Equal(new object[] { "x;y", "2" }, sheet.Reader.ReadOneRow(2, 1, 2));
            var table = sheet.Reader.ReadMultipleRowsIntoDataTable(2, 1, 2, 2);
            Assert.Equal("b", table.Rows[0].Data[1].Value);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
