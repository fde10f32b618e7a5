using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;

namespace Desktop.Reports.ReportViewModels
{
    using Report = Domain.Report;

    /// <summary>
    /// Reads the PDF reports (Report), their levels and the Excel exports from the database, and
    /// the favourites of both: the signed-in user's own and those shared with every user.
    /// </summary>
    public class ReportRepository : IReportRepository
    {
        private readonly IDbItemBuilderFactory builderFactory;
        private readonly IUser user;

        public ReportRepository(IDbItemBuilderFactory builderFactory, IUser user)
        {
            this.builderFactory = builderFactory;
            this.user = user;
        }

        public IEnumerable<ReportFavorite> GetAvailablePdfFavorites()
        {
            return builderFactory.Get<ReportFavorite>().Get().Where(f => f.Shared || IsOwn(f.UserName, f.Shared)).ToList();
        }

        public IEnumerable<ExcelExportFavorite> GetAvailableExcelFavorites()
        {
            return builderFactory.Get<ExcelExportFavorite>().Get().Where(f => f.Shared || IsOwn(f.UserName, f.Shared)).ToList();
        }

        public TReport GetFavorite<TReport>(int id) where TReport : DbParametricItem
        {
            return IsFavorite<TReport>(id) ? GetItem<TReport>(id) : null;
        }

        public TReport GetSharedFavorite<TReport>(int id) where TReport : DbParametricItem
        {
            return IsSharedFavorite<TReport>(id) ? GetItem<TReport>(id) : null;
        }

        public bool IsFavorite<TReport>(int id)
        {
            return Favorites<TReport>().Any(f => f.Id == id && IsOwn(f.UserName, f.Shared));
        }

        public bool IsSharedFavorite<TReport>(int id)
        {
            return Favorites<TReport>().Any(f => f.Id == id && f.Shared);
        }

        public IEnumerable<ReportLevel> GetReportLevels()
        {
            return builderFactory.Get<ReportLevel>().Get();
        }

        public IEnumerable<Domain.ExcelExport> GetAllExcelExports()
        {
            return builderFactory.Get<Domain.ExcelExport>().Get();
        }

        public IEnumerable<Report> GetPdfReportsByIds(IEnumerable<int> reportIds)
        {
            var ids = reportIds.ToList();
            if (ids.Count == 0)
            {
                return new List<Report>();
            }
            return builderFactory.Get<Report>().Filter(f => f.Where(r => r.Id).In(ids)).Get();
        }

        /// <summary>The reports of this project's own (not built in) under the level.</summary>
        public IEnumerable<Report> GetPdfProjectReports(int parentId)
        {
            return GetPdfReportsByParentId(parentId).Where(r => !r.BuiltIn).ToList();
        }

        public IEnumerable<Report> GetPdfReportsByParentId(int parentId)
        {
            return builderFactory.Get<Report>().Filter(f => f.Where(r => r.ParentId).IsEqualTo(parentId)).Get();
        }

        public IEnumerable<Report> GetAllPdfReports()
        {
            return builderFactory.Get<Report>().Get();
        }

        public Report GetPdfReport(int reportId)
        {
            return builderFactory.Get<Report>().GetItem(reportId);
        }

        public Domain.ExcelExport GetExcelExport(int exportId)
        {
            return builderFactory.Get<Domain.ExcelExport>().GetItem(exportId);
        }

        private bool IsOwn(string userName, bool shared)
        {
            return !shared && string.Equals(userName, user.UserName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The favourite marks of the report type, each with the id of the report it marks.</summary>
        private IEnumerable<(int Id, string UserName, bool Shared)> Favorites<TReport>()
        {
            if (typeof(TReport) == typeof(Report))
            {
                return builderFactory.Get<ReportFavorite>().Get().Select(f => (f.ReportId, f.UserName, f.Shared));
            }
            if (typeof(TReport) == typeof(Domain.ExcelExport))
            {
                return builderFactory.Get<ExcelExportFavorite>().Get().Select(f => (f.ExcelExportId, f.UserName, f.Shared));
            }
            throw new ArgumentException($"{typeof(TReport).Name} has no favourites: only reports and Excel exports have.");
        }

        private TReport GetItem<TReport>(int id) where TReport : DbParametricItem
        {
            if (typeof(TReport) == typeof(Report))
            {
                return (TReport)(DbParametricItem)GetPdfReport(id);
            }
            return (TReport)(DbParametricItem)GetExcelExport(id);
        }
    }
}
