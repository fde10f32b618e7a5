/*
 * The spreadsheet backends a caller can pick: XLSX, COM or CSV.
 */
namespace Integration.Office
{
    public enum SpreadSheetTarget
    {
        XLSX,
        COM,
        CSV
    }
}
