using System.Collections.Generic;
using System.Linq;
using Domain;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes
{
    /// <summary>
    /// A match of an article's planned occurrences with its model instances in one room.
    /// </summary>
    public class OccurrenceMatchResult : IOccurrenceMatchResult
    {
        public OccurrenceMatchResult(OccurrenceMatchResultType occurrenceMatchResultType, Article plannedArticle,
            IEnumerable<Occurrence> plannedOccurrences, IExternalRoom externalRoom, IEnumerable<IExternalOccurrence> externalInstances)
        {
            OccurrenceMatchResultType = occurrenceMatchResultType;
            PlannedArticle = plannedArticle;
            PlannedOccurrences = plannedOccurrences?.ToList() ?? new List<Occurrence>();
            ExternalRoom = externalRoom;
            ExternalInstances = externalInstances?.ToList() ?? new List<IExternalOccurrence>();
        }

        public IEnumerable<IExternalOccurrence> ExternalInstances { get; }

        public IExternalRoom ExternalRoom { get; }

        public Article PlannedArticle { get; }

        public IEnumerable<Occurrence> PlannedOccurrences { get; }

        public OccurrenceMatchResultType OccurrenceMatchResultType { get; }
    }
}
