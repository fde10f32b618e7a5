using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.InitialState
{
    /// <summary>
    /// A modelled component to import: its model instances, the planned occurrence it matches in
    /// the database and the modelled article or system it belongs to.
    /// </summary>
    public class ComponentToImport : IAmCreateOccurrenceTarget
    {
        public IEnumerable<string> InstanceInModelIds { get; set; } = Enumerable.Empty<string>();

        public IEnumerable<string> InstanceInModelDescriptions { get; set; } = Enumerable.Empty<string>();

        public Maybe<PlannedOccurrenceId> OccurrenceInDbId { get; set; } = Maybe<PlannedOccurrenceId>.Nothing;

        public bool OccurrenceInDbExists { get; set; }

        public string OccurrenceInDbDescription { get; set; }

        public string ModelledArticleId { get; set; }

        public string ModelledSystemId { get; set; }
    }
}
