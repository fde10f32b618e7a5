/*
 * Checks a room-relation delete request before it runs. The occurrence is loaded by id. A
 * sub-occurrence fails the request with a localized message naming its classification number, and
 * any other occurrence yields the delete command for the executor.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Services;
using Integration.Concepts.Infrastructure.Commands;
using Languages;

namespace Integration.Concepts.Components.Chain.Validators
{
    public class DeleteOccurrenceToRoomRelationshipValidator : CommandValidator<DeleteOccurrenceToRoomRelationshipRequest>
    {
        private readonly IOccurrencesManager occurrenceManager;

        public DeleteOccurrenceToRoomRelationshipValidator(IOccurrencesManager occurrenceManager)
        {
            this.occurrenceManager = occurrenceManager;
        }

        protected override ICommandValidationResult Validate(DeleteOccurrenceToRoomRelationshipRequest request, ICommandExecutionContext context)
        {
            var occurrence = occurrenceManager.GetByID((Concepts.PlannedOccurrenceId)request.OccurrenceId.Value);

            // The failure result carries the request's component ids, while the success result
            // below is built without them.
            if (occurrence.IsSubOccurrence)
            {
                return new CommandValidatorResult(request.ModelledComponentIds)
                {
                    IsStillValid = false,
                    ErrorDescription = Language.GetLang("LANG_UNABLE_TO_REMOVE_ROOM_RELATION_ON_SUB_OCCURRENCE",
                                                        occurrence.ClassificationNumber)
                };
            }

            // The command holds only the occurrence id, and the executor loads the occurrence
            // again itself.
            return new CommandValidatorResult()
            {
                IsStillValid = true,
                Command = new Commands.DeleteOccurrenceToRoomRelationship()
                {
                    OccurrenceId = (Concepts.PlannedOccurrenceId)request.OccurrenceId.Value,
                }
            };
        }
    }
}
