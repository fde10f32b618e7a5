/*
 * Validates a RemoveOccurrenceFromRoomRequest by loading its occurrence. A sub-occurrence is
 * rejected with a localized error that names its classification number. The failed result carries
 * the request's modelled component ids. Any other occurrence yields a RemoveOccurrenceFromRoom
 * command for the same id.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Services;
using Integration.Concepts.Infrastructure.Commands;
using Languages;

namespace Integration.Concepts.Components.Chain.Validators
{
    public class RemoveOccurrenceFromRoomValidator : CommandValidator<RemoveOccurrenceFromRoomRequest>
    {
        private readonly IOccurrencesManager occurrenceManager;

        public RemoveOccurrenceFromRoomValidator(IOccurrencesManager occurrenceManager)
        {
            this.occurrenceManager = occurrenceManager;
        }

        protected override ICommandValidationResult Validate(RemoveOccurrenceFromRoomRequest request, ICommandExecutionContext context)
        {
            var occurrence = occurrenceManager.GetByID((PlannedOccurrenceId)request.OccurrenceId.Value);

            // Room relations cannot be removed from sub-occurrences, so no command is issued for
            // them.
            if (occurrence.IsSubOccurrence)
            {
                var invalidResult = new CommandValidatorResult(request.ModelledComponentIds);
                invalidResult.IsStillValid = false;
                invalidResult.ErrorDescription = Language.GetLang("LANG_UNABLE_TO_REMOVE_ROOM_RELATION_ON_SUB_OCCURRENCE", occurrence.ClassificationNumber);
                return invalidResult;
            }

            // The valid result is built without component ids, unlike the invalid one.
            return new CommandValidatorResult
            {
                IsStillValid = true,
                Command = new RemoveOccurrenceFromRoom { OccurrenceId = (PlannedOccurrenceId)request.OccurrenceId.Value }
            };
        }
    }
}
