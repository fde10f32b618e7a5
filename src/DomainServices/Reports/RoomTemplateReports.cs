/*
 * Lists the reports that work on room templates and gives the filter options for each template
 * report flag number. GetReports narrows the cached reports by flag number from the static map, by
 * room read rights and by ownership. It also checks for markers in each report's static choices
 * text. GetReportFilters looks the flag up in the same map.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Services;
using Infrastructure.Extensions;

namespace Domain.Services.Reports
{
    public class RoomTemplateReports : IRoomTemplateReports
    {
        /// <summary>
        /// Keyed ordinally; a flag number that is not in this map is never listed and receives
        /// default filters.
        /// </summary>
        private static readonly Dictionary<string, RoomTemplateReportFilters> FlagFiltersMap =
            new Dictionary<string, RoomTemplateReportFilters>( global::System.StringComparer.Ordinal ) {
                {"12", new RoomTemplateReportFilters {HasRoomTemplateFilter = false, HasRoomGroupFilter = false } },
                {"31", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, HasRoomGroupFilter = true }},
                {"44", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, }},
                {"46", new RoomTemplateReportFilters {HasRoomTemplateFilter = true}},
                {"47", new RoomTemplateReportFilters {HasRoomTemplateFilter = true}},
                {"54", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, HasRoomGroupFilter = true}},
                {"55", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, }},
                {"80", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, HasRoomGroupFilter = true }},
                {"88", new RoomTemplateReportFilters {HasRoomTemplateFilter = true, HasRoomGroupFilter = true}},
                {"90", new RoomTemplateReportFilters {HasRoomTemplateFilter = true}},
                {"95", new RoomTemplateReportFilters {HasRoomTemplateFilter = true}},
                {"98", new RoomTemplateReportFilters {HasRoomTemplateFilter = true}},
                {"99", new RoomTemplateReportFilters {HasRoomTemplateFilter = false}},
            };

        private readonly IItemCache itemCache;

        public RoomTemplateReports( IItemCache itemCache )
        {
            this.itemCache = itemCache;
        }

        public IList<Report> GetReports( string username, IUserPermission userPermission )
        {
            // The keys are the allowed flag numbers, and Contains on the key collection uses the
            // dictionary's own ordinal lookup.
            IEnumerable<string> flagNumbers = FlagFiltersMap.Keys;

            // Template reports are checked against room rights; without them the module list is
            // empty and nothing is returned.
            IEnumerable<string> modules = userPermission.RoomRights.HasReadPermission() ? new List<string> { "room" } : Enumerable.Empty<string>();

            // The static-choice checks are ordinal, case-sensitive substring tests: a report must
            // contain item=template and must contain neither template=S nor dependent=rst. So a
            // report whose choices hold both item=template and template=S is dropped.
            return this.itemCache.Items<Report>()
                                 .Where( report =>
                                                 report.FlagNumber != null && flagNumbers.Contains( report.FlagNumber ) && modules.Contains( report.Module ) &&
                                                 (userPermission.IsAdmin || report.Shared || report.CreatedBy.OrdinalEquals( username )) &&
                                                    report.StaticChoices.Contains( "item=template", global::System.StringComparison.Ordinal ) &&
                                                    !report.StaticChoices.Contains( "template=S", global::System.StringComparison.Ordinal ) &&
                                                    !report.StaticChoices.Contains( "dependent=rst", global::System.StringComparison.Ordinal ) )
                                 .OrderBy( report => report.Name ).ToList();

        }

        public RoomTemplateReportFilters GetReportFilters( string reportFlagNo )
        {
            // A known flag returns the shared static instance, which every caller sees if it is
            // changed; any other flag gets a fresh default object.
            if (FlagFiltersMap.ContainsKey( reportFlagNo ))
            {
                return FlagFiltersMap[reportFlagNo];
            }

            return new RoomTemplateReportFilters();
        }
    }
}
