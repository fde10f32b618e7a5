/*
 * Update request on an occurrence that RemoveOccurrenceFromRoomValidator turns into a
 * RemoveOccurrenceFromRoom command, unless the occurrence is a sub-occurrence.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Chain.Requests
{
    public class RemoveOccurrenceFromRoomRequest : CommandRequest
    {
        public override RequestTypeAndOperand TypeAndOperand { get; } = new RequestTypeAndOperand(CommandRequestType.Update, "Occurrence");

        public RemoveOccurrenceFromRoomRequest(IEnumerable<string> modelledParentIds)
            : base(modelledParentIds)
        { }

        /// <summary>
        /// Passed to the failure result when the validator rejects the request.
        /// </summary>
        public IEnumerable<string> ModelledComponentIds { get; set; }

        public PlannedOccurrenceId OccurrenceId { get; set; }
    }
}
