/*
 * Contract for comparing the occurrences of a source room with those of a target room, by id or by
 * Room.
 */
using System.Collections.Generic;

namespace Desktop.Rooms.Services
{
    using Domain.Services;
    using Domain;

    public interface ICompareOccurrencesService
    {
        IEnumerable<OccurrenceComparisonResult> CompareRoomOccurrences(int sourceRoomId, int targetRoomId);

        IEnumerable<OccurrenceComparisonResult> CompareRoomOccurrences(Room sourceRoom, Room targetRoom);
    }
}
