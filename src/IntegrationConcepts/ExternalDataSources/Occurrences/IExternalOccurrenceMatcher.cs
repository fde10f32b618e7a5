using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.MatchResult.ResultTypes;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// Compares the planned occurrences of linked articles (or in linked rooms) with the model's
    /// instances, room by room (or type by type).
    /// </summary>
    public interface IExternalOccurrenceMatcher
    {
        IEnumerable<IOccurrenceMatchResult> GetMatchedOccurrences(IEnumerable<ILinkedItem<IExternalArticle, Article>> linkedArticles, IEnumerable<IAttributeDefinition> articleAttributeDefinitions);

        IEnumerable<IOccurrenceMatchResult> GetMatchedOccurrences(IEnumerable<ILinkedItem<IExternalRoom, Room>> linkedRooms, IEnumerable<IAttributeDefinition> articleAttributeDefinitions);
    }
}
