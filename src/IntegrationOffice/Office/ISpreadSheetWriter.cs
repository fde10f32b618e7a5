/*
 * Writes to a spreadsheet. Sheet-aware members take a sheet name or explicit start row and column.
 * The shorter overloads work on the current position and fill in defaults for colors and progress.
 * Callers can check SheetExists before creating a sheet, then fill headers, data and formats.
 */
using System;
using System.Collections.Generic;

namespace Integration.Office
{
    public interface ISpreadSheetWriter : IDisposable
    {
        bool SheetExists(string sheetName);
        void CreateAndActivateSheet(string sheetName);
        /// <summary>
        /// Writes the header block at startRow and startColumn, optionally adding an auto filter;
        /// returns an int row value.
        /// </summary>
        int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex, int interiorColorIndex, int startRow, int startColumn, bool addAutoFilter);
        /// <summary>
        /// Reports written rows through rowProgress.
        /// </summary>
        void FillData(string sheetName, object[,] data, int startRow, int startColumn,
            IProgress<int> rowProgress);
        void FormatColorCells(string[] formats, object[,] data, int startRow, int startColumn);
        /// <summary>
        /// Lists the columns in the given row range that contain formulas.
        /// </summary>
        IList<int> FindColumnsWithFormulas(string sheetName, int row, int startColumn, int numberOfColumns);

        /// <summary>
        /// Writes data from startRow on the current sheet; rowProgress may be null.
        /// </summary>
        void FillData(object[,] data, int startRow,
            IProgress<int> rowProgress = null);
        int FillHeader(string[,] headers, bool bold, bool italic, bool wrapText,
            int rowHeight, int borderColorIndex = 0, int interiorColorIndex = 0);
        /// <summary>
        /// Applies one format string per column over numberOfRows rows.
        /// </summary>
        void FormatColumns(string[] formats, int startRow, int startColumn, int numberOfRows);
        void FillText(string text, int row, int fontSize);
        void FillText(string text, int row, int fontSize, bool bold);
    }
}
