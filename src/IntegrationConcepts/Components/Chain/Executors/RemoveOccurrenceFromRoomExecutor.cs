/*
 * Executes RemoveOccurrenceFromRoom by loading the occurrence by id and asking the room service to
 * drop its room relation. The service's result decides the outcome: a result with a value means
 * success, and one without a value means failure. On failure, the message of the exception carried
 * in that result becomes the error description. The executor emits no events.
 */
using System;
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Services;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Executors
{
    public class RemoveOccurrenceFromRoomExecutor : CommandExecutor<RemoveOccurrenceFromRoom>
    {
        private readonly IOccurrencesManager occurrenceManager;
        private readonly IOccurrenceRoomService service;

        public RemoveOccurrenceFromRoomExecutor(IOccurrencesManager occurrenceManager, IOccurrenceRoomService service)
        {
            this.occurrenceManager = occurrenceManager;
            this.service = service;
        }

        public override ICommandExecutionResult ExecuteConcrete(RemoveOccurrenceFromRoom cmd)
        {
            var occurrence = occurrenceManager.GetByID(cmd.OccurrenceId);

            var result = service.RemoveRoomRelationForOccurrence(occurrence);

            // A result with no value carries the exception that caused it, and only its message is
            // passed on, not the exception itself.
            if (!result.HasValue)
            {
                return new CommandExecutorResult()
                {
                    IsSuccessful = false,
                    ErrorDescription = result.Exception.Message
                };
            }

            return new CommandExecutorResult()
            {
                IsSuccessful = true
            };
        }
    }
}
