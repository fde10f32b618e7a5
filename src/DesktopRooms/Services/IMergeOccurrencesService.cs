/*
 * Contract for merging a source room's occurrences into a target room, by ids, by Rooms, or from
 * precomputed comparison results.
 */
using System.Collections.Generic;

namespace Desktop.Rooms.Services
{
    using Domain.Services;
    using Domain;

    public interface IMergeOccurrencesService
    {
        bool MergeOccurrences(Room source, Room target);

        bool MergeOccurrences(int sourceRoomId, int targetRoomId);

        bool MergeOccurrences(IEnumerable<OccurrenceComparisonResult> occurrenceComparisonResults, int targetRoomId);
    }
}
