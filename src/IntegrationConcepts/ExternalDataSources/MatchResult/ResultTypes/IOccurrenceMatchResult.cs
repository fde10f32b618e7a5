using System.Collections.Generic;
using Domain;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes
{
    /// <summary>
    /// One row of the comparison of database occurrences with the external model: the model's
    /// instances it stands for and the external room they are in (null when in none), the planned
    /// article and occurrences it was matched with (null and empty when none), and how they match.
    /// </summary>
    public interface IOccurrenceMatchResult
    {
        IEnumerable<IExternalOccurrence> ExternalInstances { get; }

        IExternalRoom ExternalRoom { get; }

        Article PlannedArticle { get; }

        IEnumerable<Occurrence> PlannedOccurrences { get; }

        OccurrenceMatchResultType OccurrenceMatchResultType { get; }
    }
}
