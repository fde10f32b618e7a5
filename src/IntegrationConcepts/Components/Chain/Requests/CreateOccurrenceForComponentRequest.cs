using System.Collections.Generic;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Requests
{
    /// <summary>
    /// Asks for a new planned occurrence for model components; later link and sync requests of
    /// the run find it by the same component ids.
    /// </summary>
    public class CreateOccurrenceForComponentRequest : CommandRequest
    {
        public CreateOccurrenceForComponentRequest(IEnumerable<string> modelledParentIds)
            : base(modelledParentIds)
        {
        }

        public IEnumerable<string> ComponentIds { get; set; }
    }
}
