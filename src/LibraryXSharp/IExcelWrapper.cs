/*
 * Declares the added Excel operations: writing header and data arrays into rows, formatting column
 * ranges, and trying to start Excel.
 */
using Integration.Office;
using XSharp;

public interface IExcelWrapper : IExcelWrapperBase
{
    void FillData(__Array aData, int nStartRow);
    int FillHeader(__Array aHeader, bool lBold, bool lItalic, bool lWrapText, int nRowHeight, int nBorderColorIndex, int nInteriorColorIndex);
    void FormatColumns(__Array aFormats, int nStartRow, int nStartColumn, int nRows);
    bool TryStartExcel();
}
