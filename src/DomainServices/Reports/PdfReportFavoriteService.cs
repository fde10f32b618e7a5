namespace Domain.Services.Reports
{
    /// <summary>The PDF report favourite service bound in 006's ReportsNinjectConfiguration.</summary>
    public class PdfReportFavoriteService : IPdfReportFavoriteService
    {
    }
}
