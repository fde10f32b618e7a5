/*
 * Compares the occurrences of two rooms by calling the database function
 * compare_occurrences_in_rooms. It returns the array the function yields. The Room overload only
 * forwards both Ids.
 */
using Infrastructure.Data;
using System.Collections.Generic;

namespace Desktop.Rooms.Services
{
    using Domain.Services;
    using Domain;

    internal class CompareOccurrencesService : ICompareOccurrencesService
    {
        private readonly ISqlExecuter sqlExecuter;

        public CompareOccurrencesService(ISqlExecuter sqlExecuter)
        {
            this.sqlExecuter = sqlExecuter;
        }

        public IEnumerable<OccurrenceComparisonResult> CompareRoomOccurrences(Room sourceRoom, Room targetRoom)
        {
            return CompareRoomOccurrences(sourceRoom.Id, targetRoom.Id);
        }

        public IEnumerable<OccurrenceComparisonResult> CompareRoomOccurrences(int sourceRoomId, int targetRoomId)
        {
            // Both ids are passed as named parameters matching the placeholders in the query.
            var query =  sqlExecuter.ExecuteQuery("SELECT * FROM compare_occurrences_in_rooms(:sourceRoomId, :targetRoomId);",
                new ParamDictionary {{"sourceRoomId", sourceRoomId}, {"targetRoomId", targetRoomId}});

            // A failed query, or one that returns no row, yields an empty list.
            if(!query.Success || query.EOF)
                return new List<OccurrenceComparisonResult>();

            return query.FieldGetObjectByName("compare_occurrences_in_rooms") as OccurrenceComparisonResult[];
        }
    }
}
