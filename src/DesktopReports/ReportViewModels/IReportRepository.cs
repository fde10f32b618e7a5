/*
 * Declares report data access: PDF and Excel favorites, report levels, Excel exports, and PDF
 * reports queried by ids, by parent, by project or all at once.
 */
using System.Collections.Generic;
using Infrastructure.ORM;
using Domain;

namespace Desktop.Reports.ReportViewModels
{
    using Report = Domain.Report;
    public interface IReportRepository
    {
        IEnumerable<ReportFavorite> GetAvailablePdfFavorites();
        IEnumerable<ExcelExportFavorite> GetAvailableExcelFavorites();
        /// <summary>
        /// Id lookups and membership checks cover both personal and shared favorites; the getters
        /// are limited to parametric items, while the checks take any type.
        /// </summary>
        TReport GetFavorite<TReport>(int id) where TReport : DbParametricItem;
        TReport GetSharedFavorite<TReport>(int id) where TReport : DbParametricItem;
        bool IsFavorite<TReport>(int id);
        bool IsSharedFavorite<TReport>(int id);

        IEnumerable<ReportLevel> GetReportLevels();

        IEnumerable<Domain.ExcelExport> GetAllExcelExports();

        IEnumerable<Report> GetPdfReportsByIds(IEnumerable<int> reportIds);
        IEnumerable<Report> GetPdfProjectReports(int parentId);
        IEnumerable<Report> GetPdfReportsByParentId(int parentId);
        IEnumerable<Report> GetAllPdfReports();
        Report GetPdfReport(int reportId);
        Domain.ExcelExport GetExcelExport(int exportId);
    }
}
