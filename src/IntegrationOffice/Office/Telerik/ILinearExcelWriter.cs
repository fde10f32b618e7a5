/*
 * Writes a sheet row by row in order, using Telerik's streaming spreadsheet cell styles.
 */
using Integration.Office.ExcelExport.Data;
using Telerik.Documents.SpreadsheetStreaming;

namespace Integration.Office.Telerik
{
    public interface ILinearExcelWriter
    {
        void CreateAndActivateSheet(string sheetName);
        /// <summary>
        /// Looks a style up by name; with createIfMissing it creates the style when none exists.
        /// </summary>
        SpreadCellStyle GetStyle(string styleName, bool createIfMissing = false);
        void WriteRow(SpreadsheetRowData data);
    }
}
