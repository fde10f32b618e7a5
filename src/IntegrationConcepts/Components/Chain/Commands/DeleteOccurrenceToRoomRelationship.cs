/*
 * A command whose only data is the planned occurrence id it applies to.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Commands
{
    public class DeleteOccurrenceToRoomRelationship: ICommand
    {
        public PlannedOccurrenceId OccurrenceId { get; set; }
    }
}
