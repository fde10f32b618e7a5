/*
 * Contract that splits linked instance occurrences into groups according to the GroupBy flags, and
 * reports whether a given flag set calls for grouping.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Commands;

namespace Integration.Concepts.Components.Grouping
{
    public interface IGrouper
    {
        IEnumerable<LinkedInstancesGroup> Group(IEnumerable<LinkedInstanceOccurrence> candidates, GroupBy groupBy);

        bool ShouldGroup(GroupBy groupBy);
    }
}
