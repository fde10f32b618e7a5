/*
 * Settings and actions for driving Excel: where data, header and offset rows start, which sheet
 * and file to use, plus text and header formatting.
 */
using System.Globalization;

namespace Integration.Office
{
    public interface IExcelWrapperBase
    {
        CultureInfo UserCulture { get; }
        int Version { get; }
        void CleanUpExcel();
        /// <summary>
        /// Sets the first data cell by its cell id.
        /// </summary>
        void SetDataStartCell(string cellId);
        void SetHeaderRowStart(int rowNumber);
        void SetOffsetRowStart(int rowNumber);
        void SetSheetNumber(int number);
        /// <summary>
        /// Returns whether the new path was accepted.
        /// </summary>
        bool SetFilePathToOpen(string newFilePath, bool readOnly);
        void Quit();
        void ShowExcel();
        void FormatDynDataHeader(int column);
        /// <summary>
        /// Tells whether the cells from fromCol to toCol in row are merged.
        /// </summary>
        bool IsCellsInRangeMerged(int row, int fromCol, int toCol);
        void FillText(string text, int row, int fontSize);
        void FillText(string text, int row, int fontSize, bool bold);
    }
}
