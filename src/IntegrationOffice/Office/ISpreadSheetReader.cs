/*
 * Reads from a spreadsheet: lists its sheets and selects the active one, reports its used size,
 * and reads single rows or blocks of cells.
 */
using Integration.Concepts.Import.Data;
using System;

namespace Integration.Office
{
    public interface ISpreadSheetReader: IDisposable
    {
        string[] SheetNames { get; }
        /// <summary>
        /// Returns whether a sheet with that name was found and activated.
        /// </summary>
        bool SetActiveSheet(string name);
        string GetActiveSheetName();
        int GetUsedRows();
        int GetUsedColumns();
        /// <summary>
        /// Returns the values of one row from fromCol to toCol.
        /// </summary>
        object[] ReadOneRow(int row, int fromCol, int toCol);
        bool IsCellsInRangeMerged(int row, int fromCol, int toCol);
        /// <summary>
        /// Reads the rectangle bounded by the given columns and rows into a DataTable.
        /// </summary>
        DataTable ReadMultipleRowsIntoDataTable(int fromCol, int fromRow, int toCol, int toRow);
    }
}
