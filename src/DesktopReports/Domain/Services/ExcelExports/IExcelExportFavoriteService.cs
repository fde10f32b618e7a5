namespace Domain.Services.ExcelExports
{
    /// <summary>
    /// The Excel export favourites, one instance for the application (bound in
    /// ReportsNinjectConfiguration). No caller in this version uses a member of it; the favourites
    /// are read through IReportRepository.
    /// </summary>
    public interface IExcelExportFavoriteService
    {
    }
}
