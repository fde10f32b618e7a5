namespace Domain.Services.Reports
{
    /// <summary>
    /// The PDF report favourites, one instance for the application (bound in 006's
    /// ReportsNinjectConfiguration). No caller in this version uses a member of it; the favourites
    /// are read through IReportRepository.
    /// </summary>
    public interface IPdfReportFavoriteService
    {
    }
}
