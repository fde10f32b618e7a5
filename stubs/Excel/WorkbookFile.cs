// Stands in for Microsoft Excel's reading of a workbook file (see Application.cs): an .xlsx file's
// worksheets in their order with their names, and each cell's value as Value2 gives it: text
// (shared or inline, or a formula's text result), a number as a double (dates too), a boolean.
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Excel
{
    internal static class WorkbookFile
    {
        internal static void Read(string fileName, Worksheets worksheets)
        {
            using var document = SpreadsheetDocument.Open(fileName, false);
            var workbook = document.WorkbookPart;
            var strings = workbook.SharedStringTablePart?.SharedStringTable.Elements<X.SharedStringItem>().Select(Text).ToList();
            foreach (var entry in workbook.Workbook.Sheets.Elements<X.Sheet>())
            {
                // Chart sheets are no worksheets.
                if (!(workbook.GetPartById(entry.Id) is WorksheetPart part))
                {
                    continue;
                }

                var sheet = worksheets.Add(null, worksheets.Count == 0 ? null : worksheets[worksheets.Count]);
                sheet.Name = entry.Name;
                int row = 0;
                foreach (var line in part.Worksheet.GetFirstChild<X.SheetData>().Elements<X.Row>())
                {
                    // Without references, rows and cells follow each other.
                    row = line.RowIndex != null ? (int)line.RowIndex.Value : row + 1;
                    int column = 0;
                    foreach (var cell in line.Elements<X.Cell>())
                    {
                        (row, column) = cell.CellReference != null ? Position(cell.CellReference.Value) : (row, column + 1);
                        var type = cell.DataType?.Value;
                        var text = cell.CellValue?.Text;
                        object value =
                            type == X.CellValues.InlineString ? Text(cell.InlineString) :
                            text == null ? null :
                            type == X.CellValues.SharedString ? strings[int.Parse(text, CultureInfo.InvariantCulture)] :
                            type == X.CellValues.Boolean ? text == "1" :
                            type == X.CellValues.String || type == X.CellValues.Error ? text :
                            double.Parse(text, CultureInfo.InvariantCulture);
                        if (value != null)
                        {
                            sheet.GetOrAdd(row, column).Value = value;
                        }
                    }
                }
            }
        }

        /// <summary>A string item's text: its own, else its runs' (phonetic hints are not shown).</summary>
        private static string Text(OpenXmlElement item) =>
            item.GetFirstChild<X.Text>()?.Text ?? string.Concat(item.Elements<X.Run>().Select(r => r.Text?.Text));

        /// <summary>The row and column of a cell reference such as "B6": (6, 2).</summary>
        private static (int Row, int Column) Position(string reference)
        {
            var letters = reference.TakeWhile(char.IsLetter).ToArray();
            return (int.Parse(reference.Substring(letters.Length), CultureInfo.InvariantCulture),
                letters.Aggregate(0, (column, letter) => column * 26 + char.ToUpperInvariant(letter) - 'A' + 1));
        }
    }
}
