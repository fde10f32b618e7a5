using Domain;
using Infrastructure.Syntax;

namespace Integration.Concepts.Components.Services
{
    /// <summary>Puts occurrences on a room's equipment list, or takes them off it, and saves them.</summary>
    public interface IOccurrenceRoomService
    {
        Result<Occurrence> SetRoomRelationForOccurrence(Occurrence occurrence, Room room, int equipmentListTypeId);

        Result<Occurrence> RemoveRoomRelationForOccurrence(Occurrence occurrence);
    }
}
