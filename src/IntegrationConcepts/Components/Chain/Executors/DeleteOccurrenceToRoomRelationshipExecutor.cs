/*
 * Runs the command that removes an occurrence's room relation. It loads the occurrence by the
 * command's id and asks the room service to remove the relation. The service's returned value
 * becomes a success result, or a failure whose error text is the message of the exception it
 * carries.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Services;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Executors
{
    public class DeleteOccurrenceToRoomRelationshipExecutor : CommandExecutor<DeleteOccurrenceToRoomRelationship>
    {
        private readonly IOccurrencesManager occurrenceManager;
        private readonly IOccurrenceRoomService service;

        public DeleteOccurrenceToRoomRelationshipExecutor(IOccurrencesManager occurrenceManager, IOccurrenceRoomService service)
        {
            this.occurrenceManager = occurrenceManager;
            this.service = service;
        }

        public override ICommandExecutionResult ExecuteConcrete(DeleteOccurrenceToRoomRelationship cmd)
        {
            var occurrence = occurrenceManager.GetByID(cmd.OccurrenceId);
            var udpdatedResult = service.RemoveRoomRelationForOccurrence(occurrence);

            if (udpdatedResult.HasValue)
            {
                return new CommandExecutorResult()
                {
                    IsSuccessful = true,
                };
            }

            // Reached when the service result holds no value, so the failure reason comes from its
            // exception.
            return new CommandExecutorResult()
            {
                IsSuccessful = false,
                ErrorDescription = udpdatedResult.Exception.Message,
            };
        }
    }
}
