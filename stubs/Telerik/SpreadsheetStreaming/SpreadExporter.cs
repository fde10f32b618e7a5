// Stands in for Telerik.Documents.SpreadsheetStreaming's exporters (Telerik Document Processing,
// which no registry serves here): writes a real .xlsx row by row through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Telerik.Documents.SpreadsheetStreaming
{
    public interface IWorkbookExporter : IDisposable
    {
        SpreadCellStyleCollection CellStyles { get; }

        IWorksheetExporter CreateWorksheetExporter(string name);
    }

    public interface IWorksheetExporter : IDisposable
    {
        IColumnExporter CreateColumnExporter();

        IRowExporter CreateRowExporter();

        void SkipRows(int count);
    }

    public interface IColumnExporter : IDisposable
    {
        void SetWidthInCharacters(double width);

        void SetWidthInPixels(double width);

        void SetHidden(bool hidden);
    }

    public interface IRowExporter : IDisposable
    {
        ICellExporter CreateCellExporter();

        void SkipCells(int count);

        void SetHeightInPoints(double height);
    }

    public interface ICellExporter : IDisposable
    {
        void SetValue(string value);

        void SetValue(double value);

        void SetValue(bool value);

        void SetValue(DateTime value);

        void SetFormula(string formula);

        void SetFormat(SpreadCellFormat format);
    }

    public static class SpreadExporter
    {
        public static IWorkbookExporter CreateWorkbookExporter(SpreadDocumentFormat format, Stream stream)
        {
            if (format != SpreadDocumentFormat.Xlsx) throw new NotSupportedException(format.ToString());
            return new XlsxWorkbookExporter(stream);
        }
    }

    internal sealed class XlsxWorkbookExporter : IWorkbookExporter
    {
        private readonly SpreadsheetDocument package;
        private readonly List<(string Name, string PartId)> sheets = new List<(string, string)>();
        private readonly XlsxStyles styles = new XlsxStyles();
        private XlsxWorksheetExporter openSheet;
        private bool disposed;

        public XlsxWorkbookExporter(Stream stream)
        {
            package = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            package.AddWorkbookPart();
        }

        public SpreadCellStyleCollection CellStyles { get; } = new SpreadCellStyleCollection();

        public IWorksheetExporter CreateWorksheetExporter(string name)
        {
            if (openSheet != null && !openSheet.IsDisposed) throw new InvalidOperationException("The previous worksheet exporter is not disposed.");
            var part = package.WorkbookPart.AddNewPart<WorksheetPart>();
            sheets.Add((name, package.WorkbookPart.GetIdOfPart(part)));
            openSheet = new XlsxWorksheetExporter(part, styles);
            return openSheet;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (openSheet != null && !openSheet.IsDisposed) openSheet.Dispose();

            var stylesPart = package.WorkbookPart.AddNewPart<WorkbookStylesPart>();
            stylesPart.Stylesheet = styles.ToStylesheet();
            stylesPart.Stylesheet.Save();

            var workbookSheets = new Sheets();
            for (var i = 0; i < sheets.Count; i++)
            {
                workbookSheets.Append(new Sheet { Name = sheets[i].Name, SheetId = (uint)(i + 1), Id = sheets[i].PartId });
            }
            package.WorkbookPart.Workbook = new Workbook(workbookSheets);
            package.WorkbookPart.Workbook.Save();
            package.Dispose();
        }
    }

    internal sealed class XlsxWorksheetExporter : IWorksheetExporter
    {
        private readonly OpenXmlWriter writer;
        private readonly XlsxStyles styles;
        private readonly List<Column> columns = new List<Column>();
        private bool sheetDataStarted;
        private uint nextRow = 1;

        public XlsxWorksheetExporter(WorksheetPart part, XlsxStyles styles)
        {
            this.styles = styles;
            writer = OpenXmlWriter.Create(part);
            writer.WriteStartElement(new Worksheet());
        }

        public bool IsDisposed { get; private set; }

        public IColumnExporter CreateColumnExporter()
        {
            if (sheetDataStarted) throw new InvalidOperationException("Columns must be exported before the rows.");
            var column = new Column { Min = (uint)(columns.Count + 1), Max = (uint)(columns.Count + 1) };
            columns.Add(column);
            return new XlsxColumnExporter(column);
        }

        public IRowExporter CreateRowExporter()
        {
            StartSheetData();
            var row = new XlsxRowExporter(writer, styles, nextRow);
            nextRow++;
            return row;
        }

        public void SkipRows(int count)
        {
            nextRow += (uint)Math.Max(0, count);
        }

        private void StartSheetData()
        {
            if (sheetDataStarted) return;
            sheetDataStarted = true;
            var widths = columns.Where(c => c.Width != null || c.Hidden != null).ToList();
            if (widths.Count > 0)
            {
                writer.WriteStartElement(new Columns());
                foreach (var column in widths) writer.WriteElement(column);
                writer.WriteEndElement();
            }
            writer.WriteStartElement(new SheetData());
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            StartSheetData();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Close();
        }
    }

    internal sealed class XlsxColumnExporter : IColumnExporter
    {
        private readonly Column column;

        public XlsxColumnExporter(Column column)
        {
            this.column = column;
        }

        public void SetWidthInCharacters(double width)
        {
            column.Width = width;
            column.CustomWidth = true;
        }

        /// <summary>
        /// Excel measures widths in characters of the default font (about 7 pixels each, plus 5 of padding).
        /// </summary>
        public void SetWidthInPixels(double width) => SetWidthInCharacters(Math.Max(0, (width - 5) / 7));

        public void SetHidden(bool hidden) => column.Hidden = hidden;

        public void Dispose()
        {
        }
    }

    internal sealed class XlsxRowExporter : IRowExporter
    {
        private readonly OpenXmlWriter writer;
        private readonly XlsxStyles styles;
        private readonly uint rowIndex;
        private readonly Row row;
        private bool started;
        private int nextColumn = 1;
        private bool disposed;

        public XlsxRowExporter(OpenXmlWriter writer, XlsxStyles styles, uint rowIndex)
        {
            this.writer = writer;
            this.styles = styles;
            this.rowIndex = rowIndex;
            row = new Row { RowIndex = rowIndex };
        }

        public ICellExporter CreateCellExporter()
        {
            Start();
            var reference = ColumnName(nextColumn) + rowIndex.ToString(CultureInfo.InvariantCulture);
            nextColumn++;
            return new XlsxCellExporter(writer, styles, reference);
        }

        public void SkipCells(int count)
        {
            nextColumn += Math.Max(0, count);
        }

        public void SetHeightInPoints(double height)
        {
            if (started) throw new InvalidOperationException("The row height must be set before its cells.");
            row.Height = height;
            row.CustomHeight = true;
        }

        private void Start()
        {
            if (started) return;
            started = true;
            writer.WriteStartElement(row);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Start();
            writer.WriteEndElement();
        }

        private static string ColumnName(int column)
        {
            var name = string.Empty;
            while (column > 0)
            {
                var remainder = (column - 1) % 26;
                name = (char)('A' + remainder) + name;
                column = (column - 1) / 26;
            }
            return name;
        }
    }

    internal sealed class XlsxCellExporter : ICellExporter
    {
        private readonly OpenXmlWriter writer;
        private readonly XlsxStyles styles;
        private readonly string reference;
        private object value;
        private string formula;
        private SpreadCellFormat format;
        private bool disposed;

        public XlsxCellExporter(OpenXmlWriter writer, XlsxStyles styles, string reference)
        {
            this.writer = writer;
            this.styles = styles;
            this.reference = reference;
        }

        public void SetValue(string text) => value = text;

        public void SetValue(double number) => value = number;

        public void SetValue(bool flag) => value = flag;

        public void SetValue(DateTime date) => value = date;

        public void SetFormula(string text) => formula = text?.TrimStart('=');

        public void SetFormat(SpreadCellFormat cellFormat) => format = cellFormat;

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;

            var cell = new Cell { CellReference = reference };
            var styleIndex = styles.IndexOf(format, value is DateTime);
            if (styleIndex != 0) cell.StyleIndex = styleIndex;
            if (formula != null) cell.CellFormula = new CellFormula(formula);

            switch (value)
            {
                case string text:
                    cell.DataType = CellValues.InlineString;
                    cell.InlineString = new InlineString(new Text(text) { Space = SpaceProcessingModeValues.Preserve });
                    break;
                case double number:
                    cell.CellValue = new CellValue(number.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case bool flag:
                    cell.DataType = CellValues.Boolean;
                    cell.CellValue = new CellValue(flag ? "1" : "0");
                    break;
                case DateTime date:
                    cell.CellValue = new CellValue(date.ToOADate().ToString("R", CultureInfo.InvariantCulture));
                    break;
            }
            writer.WriteElement(cell);
        }
    }
}
