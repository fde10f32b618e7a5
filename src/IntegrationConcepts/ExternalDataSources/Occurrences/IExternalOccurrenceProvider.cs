using System.Collections.Generic;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// The model's instances of one model article (type), or in one model room, grouped by type
    /// and room.
    /// </summary>
    public interface IExternalOccurrenceProvider
    {
        IEnumerable<IInstanceGroupedForType> GetOccurrences(IExternalArticle externalArticle);

        IEnumerable<IInstanceGroupedForType> GetOccurrences(IExternalRoom externalRoom);
    }
}
