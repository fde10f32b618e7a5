namespace Domain
{
    /// <summary>
    /// One data source of a page of a stored Excel export: the items of one type it lists and the
    /// columns it shows. No caller reads a member of it yet.
    /// </summary>
    public class ExcelExportDataSource
    {
    }
}
