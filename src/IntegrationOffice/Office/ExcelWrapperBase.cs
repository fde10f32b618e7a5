using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Integration.Concepts.Import.Data;
using Integration.Excel;
using DataTable = Integration.Concepts.Import.Data.DataTable;

namespace Integration.Office
{
    /// <summary>
    /// Spreadsheet in Microsoft Excel (the COM target), driven by late-bound automation through
    /// the host's "Excel.Application" ProgID (resolved as X#'s OleAutoObject does): no interop
    /// assembly is needed, and a machine without Excel gets an ExcelWrapperException from
    /// StartExcel. Rows and columns count from 1.
    /// </summary>
    public class ExcelWrapperBase : ISpreadSheet, ISpreadSheetWriter, ISpreadSheetReader, IExcelWrapperBase
    {
        private const string ProgId = "Excel.Application";
        private const int XlColorIndexNone = -4142;
        private const int XlCellTypeLastCell = 11;
        private static readonly TimeSpan BusyRetryTimeout = TimeSpan.FromSeconds(30);

        private dynamic application;
        private dynamic workbook;
        private dynamic sheet;
        private string filePath;
        private bool readOnly;
        private int sheetNumber = 1;
        private int headerRowStart;
        private int offsetRowStart;
        private bool disposed;

        public ISpreadSheetWriter Writer => this;

        public ISpreadSheetReader Reader => this;

        public bool IsStarted => application != null;

        /// <summary>
        /// First column of the data written by FillData (from SetDataStartCell; 1 by default).
        /// </summary>
        public int DataStartColumn { get; set; } = 1;

        /// <summary>
        /// First row of the data (from SetDataStartCell; 1 by default).
        /// </summary>
        public int DataStartRow { get; private set; } = 1;

        /// <summary>
        /// Columns the header starts before the data start column.
        /// </summary>
        public int OffsetColumnStart { get; set; }

        /// <summary>
        /// The culture of Excel's user interface, else the user's culture.
        /// </summary>
        public virtual CultureInfo UserCulture
        {
            get
            {
                if (!IsStarted)
                {
                    return CultureInfo.CurrentCulture;
                }

                try
                {
                    // 2 = msoLanguageIDUI
                    return new CultureInfo((int)application.LanguageSettings.LanguageID[2]);
                }
                catch (Exception e) when (e is COMException || e is CultureNotFoundException || e is Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                {
                    return CultureInfo.CurrentCulture;
                }
            }
        }

        /// <summary>
        /// Excel's major version (16 for Excel 2016 and later); 0 before Excel is started.
        /// </summary>
        public virtual int Version
        {
            get
            {
                if (!IsStarted)
                {
                    return 0;
                }

                var text = Convert.ToString(application.Version, CultureInfo.InvariantCulture);
                return int.TryParse(text.Split('.')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int version) ? version : 0;
            }
        }

        public string[] SheetNames
        {
            get
            {
                ThrowIfNotStarted();
                var names = new List<string>();
                foreach (var worksheet in workbook.Worksheets)
                {
                    names.Add((string)worksheet.Name);
                }

                return names.ToArray();
            }
        }

        /// <summary>
        /// Starts a hidden Excel and opens the file set by SetFilePathToOpen, or a new workbook.
        /// </summary>
        public void StartExcel()
        {
            if (IsStarted)
            {
                return;
            }

            // The host's automation object by its ProgID: the registered Excel (or a stand-in).
            var excel = new XSharp.OleAutoObject(ProgId);
            if (!excel.fInit)
            {
                throw new ExcelWrapperException("Microsoft Excel is not installed.");
            }

            using (BusyRetry())
            {
                try
                {
                    application = excel.__ComObject;
                    application.Visible = false;
                    application.DisplayAlerts = false;
                    workbook = string.IsNullOrEmpty(filePath)
                        ? application.Workbooks.Add()
                        : application.Workbooks.Open(filePath, Type.Missing, readOnly);
                    sheet = workbook.Worksheets[Math.Min(sheetNumber, (int)workbook.Worksheets.Count)];
                    sheet.Activate();
                }
                catch (Exception e) when (!(e is ExcelWrapperException))
                {
                    CleanUpExcel();
                    throw new ExcelWrapperException("Unable to start Microsoft Excel.", e);
                }
            }
        }

        public virtual void ShowExcel()
        {
            ThrowIfNotStarted();
            application.Visible = true;
            application.DisplayAlerts = true;
            application.ScreenUpdating = true;
        }

        /// <summary>
        /// Closes the workbook without saving and ends Excel.
        /// </summary>
        public virtual void Quit()
        {
            if (!IsStarted)
            {
                return;
            }

            try
            {
                workbook?.Close(false);
                application.Quit();
            }
            catch (COMException)
            {
                // Excel was closed by the user already.
            }

            CleanUpExcel();
        }

        /// <summary>
        /// Releases the COM objects; a visible Excel stays open for the user.
        /// </summary>
        public virtual void CleanUpExcel()
        {
            Release(ref sheet);
            Release(ref workbook);
            Release(ref application);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// No path: a new workbook. Otherwise the file must exist.
        /// </summary>
        public virtual bool SetFilePathToOpen(string newFilePath, bool readOnly)
        {
            if (string.IsNullOrEmpty(newFilePath))
            {
                filePath = null;
                return true;
            }

            if (!File.Exists(newFilePath))
            {
                return false;
            }

            filePath = newFilePath;
            this.readOnly = readOnly;
            return true;
        }

        /// <summary>
        /// A cell name such as "B3": data starts in its column and row.
        /// </summary>
        public virtual void SetDataStartCell(string cellId)
        {
            var letters = new string((cellId ?? string.Empty).TakeWhile(char.IsLetter).ToArray()).ToUpperInvariant();
            var digits = (cellId ?? string.Empty).Substring(letters.Length);
            if (letters.Length == 0 || !int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out var row) || row < 1)
            {
                throw new ExcelWrapperException("Invalid cell: " + cellId);
            }

            DataStartColumn = letters.Aggregate(0, (column, letter) => column * 26 + (letter - 'A' + 1));
            DataStartRow = row;
        }

        public virtual void SetHeaderRowStart(int rowNumber)
        {
            headerRowStart = rowNumber;
        }

        /// <summary>
        /// Rows written by FillData move down by this many rows.
        /// </summary>
        public virtual void SetOffsetRowStart(int rowNumber)
        {
            offsetRowStart = rowNumber;
        }

        /// <summary>
        /// The sheet (from 1) used when Excel starts, or at once when it runs.
        /// </summary>
        public virtual void SetSheetNumber(int number)
        {
            sheetNumber = Math.Max(1, number);
            if (IsStarted)
            {
                sheet = workbook.Worksheets[sheetNumber];
                sheet.Activate();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            if (IsStarted && !(bool)application.Visible)
            {
                Quit();
            }
            else
            {
                CleanUpExcel();
            }
        }

        #region writer

        public bool SheetExists(string sheetName)
        {
            return SheetNames.Any(n => string.Equals(n, sheetName, StringComparison.OrdinalIgnoreCase));
        }

        public void CreateAndActivateSheet(string sheetName)
        {
            ThrowIfNotStarted();
            if (SheetExists(sheetName))
            {
                sheet = workbook.Worksheets[sheetName];
            }
            else
            {
                sheet = workbook.Worksheets.Add(Type.Missing, workbook.Worksheets[(int)workbook.Worksheets.Count]);
                sheet.Name = sheetName;
            }

            sheet.Activate();
        }

        /// <summary>
        /// Puts the header at the header row (SetHeaderRowStart), else one row below the used
        /// range, and returns the first row after it.
        /// </summary>
        public int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex = 0, int interiorColorIndex = 0)
        {
            var startRow = headerRowStart > 0 ? headerRowStart : (IsSheetEmpty() ? 1 : GetUsedRows() + 2);
            return FillHeader(headers, bold, italic, wrapText, rowHeight, borderColorIndex, interiorColorIndex, startRow, DataStartColumn, false);
        }

        public int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex, int interiorColorIndex, int startRow, int startColumn, bool addAutoFilter)
        {
            ThrowIfNotStarted();
            if (headers == null)
            {
                return startRow;
            }

            var rows = headers.GetLength(0);
            var columns = headers.GetLength(1);
            dynamic range = Range(startRow, startColumn, startRow + rows - 1, startColumn + columns - 1);
            range.Value2 = headers;
            range.Font.Bold = bold;
            range.Font.Italic = italic;
            range.WrapText = wrapText;
            if (rowHeight > 0)
            {
                range.RowHeight = rowHeight;
            }

            if (borderColorIndex > 0)
            {
                range.Borders.ColorIndex = borderColorIndex;
            }

            range.Interior.ColorIndex = interiorColorIndex > 0 ? interiorColorIndex : XlColorIndexNone;
            if (addAutoFilter)
            {
                range.AutoFilter(1);
            }

            return startRow + rows;
        }

        public void FillData(object[,] data, int startRow, IProgress<int> rowProgress = null)
        {
            WriteData(data, startRow + offsetRowStart, DataStartColumn, rowProgress);
        }

        public void FillData(string sheetName, object[,] data, int startRow, int startColumn, IProgress<int> rowProgress = null)
        {
            CreateAndActivateSheet(sheetName);
            WriteData(data, startRow, startColumn, rowProgress);
        }

        /// <summary>
        /// Copies the row above the given rows down over them (a parent row repeated for its
        /// child lines).
        /// </summary>
        public void FillDown(int row, int rows, int columns)
        {
            ThrowIfNotStarted();
            if (row < 2 || rows < 1 || columns < 1)
            {
                return;
            }

            Range(row - 1, DataStartColumn, row + rows - 1, DataStartColumn + columns - 1).FillDown();
        }

        /// <summary>
        /// Sets the number format of the columns from startColumn on, for the given rows: "D"
        /// date, "DT" date and time, "I" integer, "N" number, "C"/"Price" currency, "L" text.
        /// </summary>
        public void FormatColumns(string[] formats, int startRow, int startColumn, int numberOfRows)
        {
            ThrowIfNotStarted();
            if (formats == null || numberOfRows < 1)
            {
                return;
            }

            for (var i = 0; i < formats.Length; i++)
            {
                var numberFormat = ToNumberFormat(formats[i]);
                if (numberFormat != null)
                {
                    Range(startRow, startColumn + i, startRow + numberOfRows - 1, startColumn + i).NumberFormat = numberFormat;
                }
            }
        }

        /// <summary>
        /// Columns with the "Color" format get their cells filled with the colour the value holds
        /// (an RGB number).
        /// </summary>
        public void FormatColorCells(string[] formats, object[,] data, int startRow, int startColumn)
        {
            ThrowIfNotStarted();
            if (formats == null || data == null)
            {
                return;
            }

            for (var column = 0; column < formats.Length && column < data.GetLength(1); column++)
            {
                if (!string.Equals(formats[column], "Color", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                for (var row = 0; row < data.GetLength(0); row++)
                {
                    if (data[row, column] != null && int.TryParse(Convert.ToString(data[row, column], CultureInfo.InvariantCulture), out var color))
                    {
                        Range(startRow + row, startColumn + column, startRow + row, startColumn + column).Interior.Color = color;
                    }
                }
            }
        }

        public IList<int> FindColumnsWithFormulas(string sheetName, int row, int startColumn, int numberOfColumns)
        {
            ThrowIfNotStarted();
            dynamic target = SheetExists(sheetName) ? workbook.Worksheets[sheetName] : sheet;
            var result = new List<int>();
            for (var column = startColumn; column < startColumn + numberOfColumns; column++)
            {
                if ((bool)target.Cells[row, column].HasFormula)
                {
                    result.Add(column);
                }
            }

            return result;
        }

        public virtual void FillText(string text, int row, int fontSize)
        {
            FillText(text, row, fontSize, false);
        }

        public virtual void FillText(string text, int row, int fontSize, bool bold)
        {
            ThrowIfNotStarted();
            dynamic cell = sheet.Cells[row, DataStartColumn];
            cell.Value2 = text;
            cell.Font.Size = fontSize;
            cell.Font.Bold = bold;
        }

        /// <summary>
        /// A header cell of a dynamic data column: bold, wrapped, grey.
        /// </summary>
        public virtual void FormatDynDataHeader(int column)
        {
            ThrowIfNotStarted();
            var row = headerRowStart > 0 ? headerRowStart : DataStartRow;
            dynamic cell = sheet.Cells[row, column];
            cell.Font.Bold = true;
            cell.WrapText = true;
            cell.Interior.ColorIndex = 15;
        }

        #endregion

        #region reader

        public bool SetActiveSheet(string name)
        {
            if (!SheetExists(name))
            {
                return false;
            }

            sheet = workbook.Worksheets[name];
            sheet.Activate();
            return true;
        }

        public string GetActiveSheetName()
        {
            ThrowIfNotStarted();
            return (string)sheet.Name;
        }

        public int GetUsedRows()
        {
            ThrowIfNotStarted();
            return (int)sheet.Cells.SpecialCells(XlCellTypeLastCell).Row;
        }

        public int GetUsedColumns()
        {
            ThrowIfNotStarted();
            return (int)sheet.Cells.SpecialCells(XlCellTypeLastCell).Column;
        }

        public object[] ReadOneRow(int row, int fromCol, int toCol)
        {
            ThrowIfNotStarted();
            var result = new object[Math.Max(0, toCol - fromCol + 1)];
            for (var column = fromCol; column <= toCol; column++)
            {
                result[column - fromCol] = sheet.Cells[row, column].Value2;
            }

            return result;
        }

        public bool IsCellsInRangeMerged(int row, int fromCol, int toCol)
        {
            ThrowIfNotStarted();
            var merged = Range(row, fromCol, row, toCol).MergeCells;
            // Null when only some cells are merged.
            return merged is bool all ? all : merged != null;
        }

        /// <summary>
        /// Each row holds the cells from the first column to toCol, so a cell of column c is at
        /// index c - 1.
        /// </summary>
        public DataTable ReadMultipleRowsIntoDataTable(int fromCol, int fromRow, int toCol, int toRow)
        {
            ThrowIfNotStarted();
            var table = new DataTable();
            if (toRow < fromRow || toCol < 1)
            {
                return table;
            }

            object block = Range(fromRow, 1, toRow, toCol).Value2;
            for (var row = 0; row <= toRow - fromRow; row++)
            {
                var cells = new List<DataTableCell>();
                for (var column = 1; column <= toCol; column++)
                {
                    // Value2 of a range is a 1-based array, of a single cell the value itself.
                    var value = block is object[,] values ? values[row + 1, column] : block;
                    cells.Add(new DataTableCell(value));
                }

                table.Rows.Add(new DataTableRow(cells));
            }

            return table;
        }

        #endregion

        private static string ToNumberFormat(string format)
        {
            switch (format)
            {
                case "D":
                    return "m/d/yyyy";
                case "DT":
                    return "m/d/yyyy h:mm";
                case "I":
                    return "0";
                case "N":
                    return "#,##0.00";
                case "C":
                case "Price":
                    return "#,##0.00 $";
                case "L":
                    return "@";
                default:
                    return null;
            }
        }

        private static void Release(ref dynamic comObject)
        {
            if (comObject != null && Marshal.IsComObject((object)comObject))
            {
                Marshal.FinalReleaseComObject((object)comObject);
            }

            comObject = null;
        }

        /// <summary>
        /// Retries calls that Excel rejects as busy, where the thread allows a message filter.
        /// </summary>
        private static IDisposable BusyRetry()
        {
            return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA
                ? new ComMessageFilter(BusyRetryTimeout)
                : null;
        }

        private dynamic Range(int fromRow, int fromColumn, int toRow, int toColumn)
        {
            return sheet.Range[sheet.Cells[fromRow, fromColumn], sheet.Cells[toRow, toColumn]];
        }

        private bool IsSheetEmpty()
        {
            return (double)application.WorksheetFunction.CountA(sheet.Cells) == 0;
        }

        private void WriteData(object[,] data, int startRow, int startColumn, IProgress<int> rowProgress)
        {
            ThrowIfNotStarted();
            if (data == null || data.GetLength(0) == 0 || data.GetLength(1) == 0)
            {
                return;
            }

            try
            {
                Range(startRow, startColumn, startRow + data.GetLength(0) - 1, startColumn + data.GetLength(1) - 1).Value2 = data;
                rowProgress?.Report(data.GetLength(0));
            }
            catch (COMException e)
            {
                throw new ExcelWrapperException("Unable to write the data to Microsoft Excel.", e);
            }
        }

        private void ThrowIfNotStarted()
        {
            if (!IsStarted)
            {
                throw new ExcelWrapperException("Microsoft Excel is not started.");
            }
        }
    }
}
