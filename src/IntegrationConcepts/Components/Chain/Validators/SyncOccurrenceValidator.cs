/*
 * Turns a SyncOccurrenceRequest into a SyncOccurrence command, resolving which occurrence to sync.
 * An id on the request is used as given. Without one, the execution context is searched for a
 * CreateOccurrenceForComponentRequest that produced an OccurrenceCreated event. That request's
 * component ids must equal the request's modelled ids in the same order. If no such creation
 * exists, the request is rejected.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Syntax;
using Languages;
using System;
using System.Linq;

namespace Integration.Concepts.Components.Chain.Validators
{
    public class SyncOccurrenceValidator : CommandValidator<SyncOccurrenceRequest>
    {
        /// <summary>
        /// Matches with SequenceEqual, so the same ids in a different order count as no match.
        /// </summary>
        private readonly Func<SyncOccurrenceRequest, ICommandExecutionContext, bool> isOccurrenceCreated = (request, context) =>
            context.Find<CreateOccurrenceForComponentRequest, OccurrenceCreated>((req, e) => req.ComponentIds.SequenceEqual(request.ModelledComponentIds)).Any();

        /// <summary>
        /// Single throws if no creation matches or if more than one does, so it is only called
        /// after isOccurrenceCreated has returned true.
        /// </summary>
        private readonly Func<SyncOccurrenceRequest, ICommandExecutionContext, PlannedOccurrenceId> getCreatedOccurrenceId = (request, context) =>
            context.Find<CreateOccurrenceForComponentRequest, OccurrenceCreated>((req, e) => req.ComponentIds.SequenceEqual(request.ModelledComponentIds)).Select(e => e.OccurrenceId).Single();

        protected override ICommandValidationResult Validate(SyncOccurrenceRequest request, ICommandExecutionContext context)
        {
            if (!request.OccurrenceId.HasValue && !isOccurrenceCreated(request, context))
            {
                var invalidResult = new CommandValidatorResult(request.ModelledComponentIds);
                invalidResult.IsStillValid = false;
                // Quotes each id and joins them with ", ", so ids a and b give "a", "b" in quotes.
                // DefaultIfEmpty keeps Aggregate from throwing when there are no ids and yields an
                // empty string instead.
                invalidResult.ErrorDescription = Language.GetLang("LANG_OCCURRENCE_WAS_NOT_CREATED_FOR_THE_INSTANCE", request.ModelledComponentIds.Select(id => "\"" + id + "\"")
                                                                               .DefaultIfEmpty(string.Empty)
                                                                               .Aggregate((res, next) => res + ", " + next));
                return invalidResult;
            }

            return new CommandValidatorResult(Enumerable.Empty<string>())
            {
                IsStillValid = true,
                Command = new SyncOccurrence
                {
                    InstanceIds = request.ModelledComponentIds,
                    OccurrenceId = request.OccurrenceId.HasValue ? request.OccurrenceId.Value : getCreatedOccurrenceId(request, context)
                }
            };
        }
    }
}
