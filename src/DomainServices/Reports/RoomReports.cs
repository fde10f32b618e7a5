/*
 * Lists the room reports a user may see and gives the filter options for each report flag number,
 * with one static map keyed by flag number driving both. Listing reads the shared item cache,
 * while the filter lookup never touches it.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Services;
using Infrastructure.Extensions;

namespace Domain.Services.Reports
{
    public class RoomReports : IRoomReports
    {
        /// <summary>
        /// Keys are compared ordinally, so lookups are exact and case-sensitive; the keys also
        /// decide which reports GetReports may list.
        /// </summary>
        private static readonly Dictionary<string, RoomReportFilters> FlagCommandsMap =
            new Dictionary<string, RoomReportFilters>( global::System.StringComparer.Ordinal)
            {
                {"17", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = true, HasRoomGroupFilter = true}},
                {"18", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomGroupFilter = true}},
                {"19", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = true, HasRoomGroupFilter = true}},
                {"25", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = true, HasRoomGroupFilter = true}},
                {"27", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = true, HasRoomGroupFilter = true}},
                {"35", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = false, HasRoomGroupFilter = false}},
                {"71", new RoomReportFilters { HasRoomLevelFilter = true }},
                {"87", new RoomReportFilters { HasRoomLevelFilter = false, HasRoomFilter = false, HasRoomGroupFilter = false, HasRoomGroupTypeFilter = true }},
                {"88", new RoomReportFilters { HasRoomLevelFilter = false, HasRoomFilter = false, HasRoomGroupFilter = true, HasRoomGroupTypeFilter = false }},
                {"94", new RoomReportFilters { HasRoomLevelFilter = true, HasRoomFilter = true}},
            };

        private readonly IItemCache itemCache;

        public RoomReports( IItemCache itemCache )
        {
            this.itemCache = itemCache;
        }

        public IList<Report> GetReports( string username, IUserPermission userPermission )
        {
            IEnumerable<string> flagNumbers = FlagCommandsMap.Keys;

            // Room read rights allow the room module; without them the list is empty and no report
            // passes.
            IEnumerable<string> modules = userPermission.RoomRights.HasReadPermission() ? new List<string> { "room" } : Enumerable.Empty<string>();

            return this.itemCache.Items<Report>()
                                 .Where( report => report.FlagNumber != null && flagNumbers.Contains( report.FlagNumber ) && report.Id != 1 && modules.Contains( report.Module )
                                        && (userPermission.IsAdmin || report.Shared || report.CreatedBy == username))
                                 .OrderBy( report => report.Name ).ToList();

        }

        public RoomReportFilters GetReportFilters( string reportFlagNo )
        {
            // A known flag returns the shared static instance, so edits to it reach every caller;
            // an unknown flag gets a new default object on each call.
            if (FlagCommandsMap.ContainsKey( reportFlagNo ))
            {
                return FlagCommandsMap[reportFlagNo];
            }

            return new RoomReportFilters();
        }
    }
}
