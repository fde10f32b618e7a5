using System.Collections.Generic;

namespace Integration.Components.Grouping
{
    /// <summary>
    /// Builds one occurrence group from matched pairs.
    /// </summary>
    public interface IOccurrenceGroupFactory
    {
        OccurrenceGroup BuildFrom(IEnumerable<LinkedInstanceOccurrence> links);
    }
}
