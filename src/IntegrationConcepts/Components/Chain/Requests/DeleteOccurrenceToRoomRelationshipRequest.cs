/*
 * Carries a request to delete an occurrence's room relation. It holds the modelled component ids
 * it concerns and the occurrence id, which its validator reads to load the occurrence.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Chain.Requests
{
    public class DeleteOccurrenceToRoomRelationshipRequest : CommandRequest
    {
        public IEnumerable<string> ModelledComponentIds { get; set; }
        public PlannedOccurrenceId OccurrenceId { get; set; }

        public DeleteOccurrenceToRoomRelationshipRequest(IEnumerable<string> modelledParentIds)
            : base(modelledParentIds)
        {
        }
    }
}
