/*
 * Carries a request to link an occurrence to modelled instances. OccurrenceId is empty when the
 * occurrence does not exist yet, and its validator then looks up the occurrence created for these
 * component ids.
 */
using Integration.Concepts.Syntax;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Chain.Requests
{
    public class LinkOccurrenceAsInModelRequest : CommandRequest
    {
        public Maybe<PlannedOccurrenceId> OccurrenceId { get; set; }
        public IEnumerable<string> ModelledComponentIds { get; set; }

        public LinkOccurrenceAsInModelRequest(IEnumerable<string> modelledParentIds)
            : base(modelledParentIds)
        {
        }
    }
}
