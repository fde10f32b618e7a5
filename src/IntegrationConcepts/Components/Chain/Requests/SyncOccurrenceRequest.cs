/*
 * Update request asking for an occurrence to be synced with modelled components;
 * SyncOccurrenceValidator turns it into a SyncOccurrence command.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using Integration.Concepts.Syntax;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Chain.Requests
{
    public class SyncOccurrenceRequest : CommandRequest
    {
        public override RequestTypeAndOperand TypeAndOperand { get; } = new RequestTypeAndOperand(CommandRequestType.Update, "Occurrence");

        public SyncOccurrenceRequest(IEnumerable<string> modelledParentIds)
            : base(modelledParentIds)
        { }

        /// <summary>
        /// Empty when the occurrence is still to be created in the same run, so the validator
        /// resolves the id from that creation.
        /// </summary>
        public Maybe<PlannedOccurrenceId> OccurrenceId { get; set; }

        public IEnumerable<string> ModelledComponentIds { get; set; }
    }
}
