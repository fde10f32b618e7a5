/// <summary>
/// Excel export contract: a plain call, and one taking a writer and a header style.
/// </summary>
public interface IExport2Excel
{
    bool Export2Excel();
    bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle);
}
