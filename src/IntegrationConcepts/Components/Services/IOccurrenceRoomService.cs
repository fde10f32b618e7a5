using Domain;
using Infrastructure.Syntax;

namespace Integration.Concepts.Components.Services
{
    /// <summary>
    /// Places an occurrence in a room's equipment list, or takes it out of its room; the result
    /// holds the saved occurrence or the reason it failed.
    /// </summary>
    public interface IOccurrenceRoomService
    {
        Result<Occurrence> SetRoomRelationForOccurrence(Occurrence occurrence, Room room, int equipmentListTypeId);

        Result<Occurrence> RemoveRoomRelationForOccurrence(Occurrence occurrence);
    }
}
