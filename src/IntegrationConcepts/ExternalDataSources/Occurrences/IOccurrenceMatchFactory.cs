using System.Collections.Generic;
using Domain;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// Makes the match results of one article's (or one room's) planned occurrences and model
    /// instances, given how its rooms (or articles) matched.
    /// </summary>
    public interface IOccurrenceMatchFactory
    {
        IEnumerable<IOccurrenceMatchResult> CreateOccurrenceMatches(Article article, IExternalArticle externalArticle, ISyncMatchResult<IExternalRoom, Room> roomMatches,
            IEnumerable<Occurrence> plannedOccurrences, IEnumerable<IInstanceGroupedForType> modelledInstances);

        IEnumerable<IOccurrenceMatchResult> CreateOccurrenceMatches(Room room, IExternalRoom externalRoom, ISyncMatchResult<IExternalArticle, Article> articleMatches,
            IEnumerable<Occurrence> plannedOccurrences, IEnumerable<IInstanceGroupedForType> modelledInstances);
    }
}
