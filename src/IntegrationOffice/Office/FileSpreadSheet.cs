using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Integration.Concepts.Import.Data;
using DataTable = Integration.Concepts.Import.Data.DataTable;

namespace Integration.Office
{
    /// <summary>
    /// Spreadsheet written to a file (the XLSX and CSV targets): cells are collected in memory
    /// and written to the file on ShowExcel or Dispose; an existing file set by SetFilePathToOpen
    /// is read. Rows and columns count from 1.
    /// </summary>
    public abstract class FileSpreadSheet : ISpreadSheet, ISpreadSheetWriter, ISpreadSheetReader
    {
        private const string DefaultSheetName = "Sheet1";

        private readonly List<Sheet> sheets = new List<Sheet>();
        private Sheet activeSheet;
        private string filePath;
        private bool readOnly;
        private bool written;

        protected FileSpreadSheet()
        {
            activeSheet = AddSheet(DefaultSheetName);
        }

        public ISpreadSheetWriter Writer => this;

        public ISpreadSheetReader Reader => this;

        public bool IsStarted { get; private set; }

        /// <summary>
        /// The file written (or read); a new file in the temp folder when none was set.
        /// </summary>
        public string FilePath => filePath;

        public string[] SheetNames => sheets.Select(s => s.Name).ToArray();

        /// <summary>
        /// The sheets in their order.
        /// </summary>
        protected IReadOnlyList<Sheet> Sheets => sheets;

        /// <summary>
        /// Extension of the files written, with its dot.
        /// </summary>
        protected abstract string FileExtension { get; }

        public void StartExcel()
        {
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = Path.Combine(Path.GetTempPath(), "galtenix-" + Guid.NewGuid().ToString("N") + FileExtension);
            }

            IsStarted = true;
        }

        /// <summary>
        /// Writes the file and opens it with the program the system associates with its type.
        /// </summary>
        public void ShowExcel()
        {
            Save();
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                throw new ExcelWrapperException("Unable to open " + filePath, e);
            }
        }

        public void Quit()
        {
            IsStarted = false;
        }

        /// <summary>
        /// No path: a new file in the temp folder. Otherwise the file must exist; it is read in.
        /// </summary>
        public bool SetFilePathToOpen(string newFilePath, bool readOnly)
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
            try
            {
                sheets.Clear();
                Load(newFilePath);
            }
            catch (Exception e) when (!(e is ExcelWrapperException))
            {
                throw new ExcelWrapperException("Unable to read " + newFilePath, e);
            }

            if (sheets.Count == 0)
            {
                AddSheet(DefaultSheetName);
            }

            activeSheet = sheets[0];
            return true;
        }

        public void Dispose()
        {
            if (IsStarted && written && !readOnly)
            {
                Save();
            }

            IsStarted = false;
        }

        #region writer

        public bool SheetExists(string sheetName)
        {
            return FindSheet(sheetName) != null;
        }

        /// <summary>
        /// The first sheet, while still empty and unnamed, takes the name instead of a new sheet
        /// being added.
        /// </summary>
        public void CreateAndActivateSheet(string sheetName)
        {
            var existing = FindSheet(sheetName);
            if (existing != null)
            {
                activeSheet = existing;
                return;
            }

            if (sheets.Count == 1 && sheets[0].Name == DefaultSheetName && sheets[0].IsEmpty)
            {
                sheets[0].Name = sheetName;
                activeSheet = sheets[0];
                return;
            }

            activeSheet = AddSheet(sheetName);
        }

        /// <summary>
        /// Puts the header one row below the last written row (leaving one empty row) and returns
        /// the first row after it.
        /// </summary>
        public int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex = 0, int interiorColorIndex = 0)
        {
            var startRow = activeSheet.IsEmpty ? 1 : activeSheet.LastRow + 2;
            return FillHeader(headers, bold, italic, wrapText, rowHeight, borderColorIndex, interiorColorIndex, startRow, 1, false);
        }

        public int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex, int interiorColorIndex, int startRow, int startColumn, bool addAutoFilter)
        {
            if (headers == null)
            {
                return startRow;
            }

            WriteBlock(activeSheet, headers, startRow, startColumn, null);
            for (var row = 0; row < headers.GetLength(0); row++)
            {
                for (var column = 0; column < headers.GetLength(1); column++)
                {
                    activeSheet.Looks[(startRow + row, startColumn + column)] = new CellLook(bold, italic, wrapText, null);
                }
            }

            return startRow + headers.GetLength(0);
        }

        public void FillData(object[,] data, int startRow, IProgress<int> rowProgress = null)
        {
            WriteBlock(activeSheet, data, startRow, 1, rowProgress);
        }

        public void FillData(string sheetName, object[,] data, int startRow, int startColumn, IProgress<int> rowProgress = null)
        {
            CreateAndActivateSheet(sheetName);
            WriteBlock(activeSheet, data, startRow, startColumn, rowProgress);
        }

        /// <summary>
        /// Number formats of the columns from startColumn on ("D" date, "DT" date and time, "I"
        /// integer, "N"/"C"/"Price" number); values are written in them.
        /// </summary>
        public void FormatColumns(string[] formats, int startRow, int startColumn, int numberOfRows)
        {
            if (formats == null)
            {
                return;
            }

            for (var i = 0; i < formats.Length; i++)
            {
                activeSheet.ColumnFormats[startColumn + i] = formats[i];
            }
        }

        public void FormatColorCells(string[] formats, object[,] data, int startRow, int startColumn)
        {
        }

        /// <summary>
        /// Columns whose cell in the row holds a formula (text starting with "=").
        /// </summary>
        public IList<int> FindColumnsWithFormulas(string sheetName, int row, int startColumn, int numberOfColumns)
        {
            var sheet = FindSheet(sheetName) ?? activeSheet;
            var result = new List<int>();
            for (var column = startColumn; column < startColumn + numberOfColumns; column++)
            {
                if (sheet.Get(row, column) is string text && text.StartsWith("=", StringComparison.Ordinal))
                {
                    result.Add(column);
                }
            }

            return result;
        }

        public void FillText(string text, int row, int fontSize)
        {
            FillText(text, row, fontSize, false);
        }

        public void FillText(string text, int row, int fontSize, bool bold)
        {
            activeSheet.Set(row, 1, text);
            activeSheet.Looks[(row, 1)] = new CellLook(bold, false, false, fontSize);
            written = true;
        }

        #endregion

        #region reader

        public bool SetActiveSheet(string name)
        {
            var sheet = FindSheet(name);
            if (sheet == null)
            {
                return false;
            }

            activeSheet = sheet;
            return true;
        }

        public string GetActiveSheetName()
        {
            return activeSheet.Name;
        }

        public int GetUsedRows()
        {
            return activeSheet.LastRow;
        }

        public int GetUsedColumns()
        {
            return activeSheet.LastColumn;
        }

        public object[] ReadOneRow(int row, int fromCol, int toCol)
        {
            var result = new object[Math.Max(0, toCol - fromCol + 1)];
            for (var column = fromCol; column <= toCol; column++)
            {
                result[column - fromCol] = activeSheet.Get(row, column);
            }

            return result;
        }

        public bool IsCellsInRangeMerged(int row, int fromCol, int toCol)
        {
            return false;
        }

        /// <summary>
        /// Each row holds the cells from the first column to toCol, so a cell of column c is at
        /// index c - 1.
        /// </summary>
        public DataTable ReadMultipleRowsIntoDataTable(int fromCol, int fromRow, int toCol, int toRow)
        {
            var table = new DataTable();
            for (var row = fromRow; row <= toRow; row++)
            {
                table.Rows.Add(new DataTableRow(Enumerable.Range(1, Math.Max(0, toCol)).Select(column => new DataTableCell(activeSheet.Get(row, column)))));
            }

            return table;
        }

        #endregion

        protected Sheet AddSheet(string name)
        {
            var sheet = new Sheet(name);
            sheets.Add(sheet);
            return sheet;
        }

        private Sheet FindSheet(string name)
        {
            return sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private void WriteBlock<T>(Sheet sheet, T[,] data, int startRow, int startColumn, IProgress<int> rowProgress)
        {
            if (data == null)
            {
                return;
            }

            for (var row = 0; row < data.GetLength(0); row++)
            {
                for (var column = 0; column < data.GetLength(1); column++)
                {
                    sheet.Set(startRow + row, startColumn + column, data[row, column]);
                }

                rowProgress?.Report(row + 1);
            }

            written = true;
        }

        /// <summary>
        /// Writes the sheets to the file.
        /// </summary>
        protected abstract void Save(string path);

        /// <summary>
        /// Reads the sheets of the file (AddSheet, then Sheet.Set).
        /// </summary>
        protected abstract void Load(string path);

        private void Save()
        {
            if (!IsStarted)
            {
                StartExcel();
            }

            if (readOnly)
            {
                throw new ExcelWrapperException(filePath + " is open read only.");
            }

            try
            {
                Save(filePath);
            }
            catch (IOException e)
            {
                throw new ExcelWrapperException("Unable to write " + filePath, e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new ExcelWrapperException("Unable to write " + filePath, e);
            }
        }

        /// <summary>
        /// The cells of one sheet by row and column, both counted from 1.
        /// </summary>
        protected sealed class Sheet
        {
            private readonly Dictionary<(int Row, int Column), object> cells = new Dictionary<(int Row, int Column), object>();

            public Sheet(string name)
            {
                Name = name;
            }

            public string Name { get; set; }

            public Dictionary<int, string> ColumnFormats { get; } = new Dictionary<int, string>();

            /// <summary>
            /// How header and text cells look, where a file type can show it.
            /// </summary>
            public Dictionary<(int Row, int Column), CellLook> Looks { get; } = new Dictionary<(int Row, int Column), CellLook>();

            public bool IsEmpty => cells.Count == 0;

            public IEnumerable<KeyValuePair<(int Row, int Column), object>> Cells => cells;

            public int LastRow { get; private set; }

            public int LastColumn { get; private set; }

            public object Get(int row, int column)
            {
                return cells.TryGetValue((row, column), out var value) ? value : null;
            }

            public void Set(int row, int column, object value)
            {
                if (row < 1 || column < 1)
                {
                    throw new ExcelWrapperException($"Cell ({row}, {column}) is outside the sheet.");
                }

                cells[(row, column)] = value;
                LastRow = Math.Max(LastRow, row);
                LastColumn = Math.Max(LastColumn, column);
            }
        }

        /// <summary>
        /// Font and wrapping of a cell.
        /// </summary>
        protected sealed class CellLook
        {
            public CellLook(bool bold, bool italic, bool wrapText, int? fontSize)
            {
                Bold = bold;
                Italic = italic;
                WrapText = wrapText;
                FontSize = fontSize;
            }

            public bool Bold { get; }

            public bool Italic { get; }

            public bool WrapText { get; }

            public int? FontSize { get; }
        }
    }
}
