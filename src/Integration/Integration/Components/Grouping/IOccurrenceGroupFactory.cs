/*
 * Contract for building one OccurrenceGroup from a set of linked instance occurrences.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Grouping
{
    public interface IOccurrenceGroupFactory
    {
        OccurrenceGroup BuildFrom(IEnumerable<LinkedInstanceOccurrence> links);
    }
}
