using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.DataModel
{
    /// <summary>
    /// The planned occurrences related to one item, with the status of the lookup.
    /// </summary>
    public class PlannedOccurrencesInfo
    {
        public IEnumerable<PlannedOccurrenceInfo> Items { get; set; } = Enumerable.Empty<PlannedOccurrenceInfo>();

        public RequestStatus Status { get; set; }
    }
}
