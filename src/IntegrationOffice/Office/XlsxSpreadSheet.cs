using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Telerik.Documents.SpreadsheetStreaming;

namespace Integration.Office
{
    /// <summary>
    /// Spreadsheet written as an Excel workbook (the XLSX target) through Telerik's
    /// SpreadsheetStreaming, row by row; no Excel is needed. An existing workbook is read with
    /// DocumentFormat.OpenXml.
    /// </summary>
    public class XlsxSpreadSheet : FileSpreadSheet
    {
        protected override string FileExtension => ".xlsx";

        protected override void Save(string path)
        {
            using (var stream = File.Create(path))
            using (var workbook = SpreadExporter.CreateWorkbookExporter(SpreadDocumentFormat.Xlsx, stream))
            {
                foreach (var sheet in Sheets)
                {
                    using (var worksheet = workbook.CreateWorksheetExporter(sheet.Name))
                    {
                        WriteSheet(sheet, worksheet);
                    }
                }
            }
        }

        protected override void Load(string path)
        {
            using (var document = SpreadsheetDocument.Open(path, false))
            {
                var workbookPart = document.WorkbookPart;
                var sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToArray() ?? new string[0];
                foreach (var sheetEntry in workbookPart.Workbook.Sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>())
                {
                    var sheet = AddSheet(sheetEntry.Name);
                    var part = (WorksheetPart)workbookPart.GetPartById(sheetEntry.Id);
                    foreach (var cell in part.Worksheet.Descendants<Cell>())
                    {
                        var (row, column) = ParseReference(cell.CellReference);
                        var value = ReadValue(cell, sharedStrings);
                        if (row > 0 && column > 0 && value != null)
                        {
                            sheet.Set(row, column, value);
                        }
                    }
                }
            }
        }

        private static void WriteSheet(Sheet sheet, IWorksheetExporter worksheet)
        {
            var nextRow = 1;
            foreach (var row in sheet.Cells.GroupBy(c => c.Key.Row).OrderBy(g => g.Key))
            {
                worksheet.SkipRows(row.Key - nextRow);
                using (var rowExporter = worksheet.CreateRowExporter())
                {
                    var nextColumn = 1;
                    foreach (var cell in row.OrderBy(c => c.Key.Column))
                    {
                        rowExporter.SkipCells(cell.Key.Column - nextColumn);
                        using (var cellExporter = rowExporter.CreateCellExporter())
                        {
                            SetValue(cellExporter, cell.Value);
                            sheet.ColumnFormats.TryGetValue(cell.Key.Column, out var columnFormat);
                            sheet.Looks.TryGetValue(cell.Key, out var look);
                            var format = ToCellFormat(columnFormat, look);
                            if (format != null)
                            {
                                cellExporter.SetFormat(format);
                            }
                        }

                        nextColumn = cell.Key.Column + 1;
                    }
                }

                nextRow = row.Key + 1;
            }
        }

        private static void SetValue(ICellExporter cell, object value)
        {
            switch (value)
            {
                case null:
                    return;
                case string text when text.StartsWith("=", StringComparison.Ordinal):
                    cell.SetFormula(text);
                    return;
                case string text:
                    cell.SetValue(text);
                    return;
                case bool flag:
                    cell.SetValue(flag);
                    return;
                case DateTime date:
                    cell.SetValue(date);
                    return;
                case IConvertible number when IsNumber(number):
                    cell.SetValue(number.ToDouble(CultureInfo.InvariantCulture));
                    return;
                default:
                    cell.SetValue(Convert.ToString(value, CultureInfo.CurrentCulture));
                    return;
            }
        }

        private static bool IsNumber(IConvertible value)
        {
            switch (value.GetTypeCode())
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The column formats of FormatColumns: "D" date, "DT" date and time, "I" integer, "N"
        /// number, "C"/"Price" currency, "L" text.
        /// </summary>
        private static SpreadCellFormat ToCellFormat(string columnFormat, CellLook look)
        {
            string numberFormat;
            switch (columnFormat)
            {
                case "D":
                    numberFormat = "dd.mm.yyyy";
                    break;
                case "DT":
                    numberFormat = "dd.mm.yyyy hh:mm";
                    break;
                case "I":
                    numberFormat = "0";
                    break;
                case "N":
                    numberFormat = "#,##0.00";
                    break;
                case "C":
                case "Price":
                    numberFormat = "#,##0.00 [$¤]";
                    break;
                case "L":
                    numberFormat = "@";
                    break;
                default:
                    numberFormat = null;
                    break;
            }

            if (numberFormat == null && look == null)
            {
                return null;
            }

            var format = new SpreadCellFormat { NumberFormat = numberFormat };
            if (look != null)
            {
                format.IsBold = look.Bold;
                format.IsItalic = look.Italic;
                format.WrapText = look.WrapText;
                format.FontSize = look.FontSize;
            }

            return format;
        }

        private static (int Row, int Column) ParseReference(string reference)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return (0, 0);
            }

            var letters = new string(reference.TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
            var column = letters.Aggregate(0, (sum, letter) => sum * 26 + (letter - 'A' + 1));
            return int.TryParse(reference.Substring(letters.Length), NumberStyles.None, CultureInfo.InvariantCulture, out var row) ? (row, column) : (0, 0);
        }

        private static object ReadValue(Cell cell, string[] sharedStrings)
        {
            if (cell.DataType?.Value == CellValues.InlineString)
            {
                return cell.InlineString?.InnerText;
            }

            var text = cell.CellValue?.Text;
            if (text == null)
            {
                return null;
            }

            if (cell.DataType?.Value == CellValues.SharedString)
            {
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var index) && index < sharedStrings.Length ? sharedStrings[index] : null;
            }

            if (cell.DataType?.Value == CellValues.Boolean)
            {
                return text == "1";
            }

            if (cell.DataType == null || cell.DataType.Value == CellValues.Number)
            {
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? (object)number : text;
            }

            return text;
        }
    }
}
