/*
 * Command naming the planned occurrence whose room relation RemoveOccurrenceFromRoomExecutor
 * removes.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Commands
{
    public class RemoveOccurrenceFromRoom : ICommand
    {
        public PlannedOccurrenceId OccurrenceId { get; set; }
    }
}
