namespace Domain.Services.ExcelExports
{
    /// <summary>The Excel export favourite service bound in ReportsNinjectConfiguration.</summary>
    public class ExcelExportFavoriteService : IExcelExportFavoriteService
    {
    }
}
