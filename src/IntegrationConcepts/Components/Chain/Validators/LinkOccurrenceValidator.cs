/*
 * Validates a link-occurrence request and turns it into a LinkOccurrence command. When the request
 * names no occurrence, the execution context is searched for an earlier create-occurrence request
 * that produced an OccurrenceCreated event and has the same component ids in the same order.
 * Without such a match the request fails. With one, its occurrence id is used and the command is
 * marked new.
 */
using Integration.Concepts.Components.Chain.Commands;
using Integration.Concepts.Components.Chain.Events;
using Integration.Concepts.Components.Chain.Requests;
using Integration.Concepts.Infrastructure.Commands;
using Languages;
using System;
using System.Linq;

namespace Integration.Concepts.Components.Chain.Validators
{
    public class LinkOccurrenceValidator : CommandValidator<LinkOccurrenceAsInModelRequest>
    {
        private readonly Func<LinkOccurrenceAsInModelRequest, ICommandExecutionContext, bool> isOccurrenceCreated =
            (request, context) =>
                context
                .Find<CreateOccurrenceForComponentRequest, OccurrenceCreated>(
                    (req, e) => req.ComponentIds.SequenceEqual(request.ModelledComponentIds))
                    .Any();

        /// <summary>
        /// Single throws unless exactly one matching creation exists. Validate calls it only after
        /// isOccurrenceCreated has found at least one.
        /// </summary>
        private readonly Func<LinkOccurrenceAsInModelRequest, ICommandExecutionContext, Concepts.PlannedOccurrenceId> getCreatedOccurrenceId =
            (request, context) =>
                context.Find<CreateOccurrenceForComponentRequest, OccurrenceCreated>(
                    (req, e) => req.ComponentIds.SequenceEqual(request.ModelledComponentIds))
                    .Select(e => e.OccurrenceId)
                    .Single();

        protected override ICommandValidationResult Validate(LinkOccurrenceAsInModelRequest request, ICommandExecutionContext context)
        {
            if (!request.OccurrenceId.HasValue && !isOccurrenceCreated(request, context))
                return new CommandValidatorResult(request.ModelledComponentIds)
                {
                    IsStillValid = false,
                    ErrorDescription = Language.GetLang(
                                "LANG_OCCURRENCE_WAS_NOT_CREATED_FOR_THE_INSTANCE",
                                request.ModelledComponentIds
                                    .Select(id => $"\"{id}\"")
                                    .DefaultIfEmpty(string.Empty)
                                    .Aggregate((res, next) => $"{res}, {next}"))
                };

            return new CommandValidatorResult(Enumerable.Empty<string>())
            {
                IsStillValid = true,
                Command = new LinkOccurrence
                {
                    OccurrenceId = request.OccurrenceId.HasValue ? request.OccurrenceId.Value : getCreatedOccurrenceId(request, context),
                    IsNew = !request.OccurrenceId.HasValue,
                    InstanceIds = request.ModelledComponentIds
                }
            };
        }
    }
}
