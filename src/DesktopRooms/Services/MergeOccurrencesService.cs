/*
 * Merges one room's occurrences into another in the database. The id and Room overloads first get
 * comparison results from the compare service. They then pass those results and the target id to
 * the merge_equipment function. Each overload returns the success flag from ExecuteNonQuery.
 */
using Infrastructure.Data;
using System.Collections.Generic;

namespace Desktop.Rooms.Services
{
    using Domain.Services;
    using Domain;

    internal class MergeOccurrencesService : IMergeOccurrencesService
    {
        private readonly ISqlExecuter sqlExecuter;
        private readonly ICompareOccurrencesService compareOccurrencesService;

        public MergeOccurrencesService(ISqlExecuter sqlExecuter, ICompareOccurrencesService compareOccurrencesService)
        {
            this.sqlExecuter = sqlExecuter;
            this.compareOccurrencesService = compareOccurrencesService;
        }

        public bool MergeOccurrences(Room source, Room target)
        {
            return MergeOccurrences(source.Id, target.Id);
        }

        public bool MergeOccurrences(int sourceRoomId, int targetRoomId)
        {
            var comparisonResults = compareOccurrencesService.CompareRoomOccurrences(sourceRoomId, targetRoomId);
            return MergeOccurrences(comparisonResults, targetRoomId);
        }

        public bool MergeOccurrences(IEnumerable<OccurrenceComparisonResult> occurrenceComparisonResults, int targetRoomId)
        {
            // The results are sent as one array literal built from each result's string form. For
            // example, results r1 and r2 give "{r1,r2}", and no results give "{}". The database
            // casts the literal to occurrence_comparison_result[].
            return sqlExecuter.ExecuteNonQuery("select merge_equipment(:target_room_id, CAST(:comparison_results AS occurrence_comparison_result[]))",
                new ParamDictionary
                {
                    {"target_room_id", targetRoomId},
                    {"comparison_results", "{" + string.Join(",", occurrenceComparisonResults) + "}"}
                });
        }
    }
}
