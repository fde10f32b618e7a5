/*
 * Lists the equipment reports a user may see and gives the filter options that each report flag
 * number offers. One static map keyed by flag number does both jobs: its keys decide which cached
 * reports are listed, and its values are the filter settings that GetReportFilters hands out.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Services;
using Infrastructure.Extensions;

namespace Domain.Services.Reports
{
    public class ArticleReports : IArticleReports
    {
        /// <summary>
        /// Ordinal keys make lookups exact and case-sensitive; a flag number that is not in this
        /// map is never listed and gets default filters.
        /// </summary>
        private static readonly Dictionary<string, ArticleReportFilters> FlagFiltersMap =
            new Dictionary<string, ArticleReportFilters>( global::System.StringComparer.Ordinal )
            {
                {"20", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"21", new ArticleReportFilters()},
                {"23", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"24", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"26", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"28", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"37", new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
                {"100",new ArticleReportFilters { HasArticleFilter = true, HasArticleLevelFilter = true }},
            };

        private readonly IItemCache itemCache;

        public ArticleReports( IItemCache itemCache )
        {
            this.itemCache = itemCache;
        }

        public IList<Report> GetReports( string username, IUserPermission userPermission )
        {
            IEnumerable<string> flagNumbers = FlagFiltersMap.Keys;
            // Without read rights the module list is empty, so the query below returns no reports
            // at all.
            IEnumerable<string> modules = userPermission.EquipmentRights.HasReadPermission() ? new List<string> { "equipment" } : Enumerable.Empty<string>();

            return this.itemCache.Items<Report>()
                                 .Where( report => report.FlagNumber != null && flagNumbers.Contains( report.FlagNumber ) && modules.Contains( report.Module ) &&
                                        (userPermission.IsAdmin || report.Shared || report.CreatedBy.OrdinalEquals( username ))
                                 )
                                 .OrderBy( report => report.Name )
                                 .ToList();

        }

        public ArticleReportFilters GetReportFilters( string reportFlagNo )
        {
            // A known flag returns the single static instance that all callers share, so a change
            // to it is seen everywhere; a null flag makes ContainsKey throw ArgumentNullException.
            if (FlagFiltersMap.ContainsKey( reportFlagNo ))
            {
                return FlagFiltersMap[reportFlagNo];
            }

            return new ArticleReportFilters();
        }
    }
}
