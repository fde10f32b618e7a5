using System.Collections.Generic;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// The occurrence handler of a data source that can group its instances by type and room.
    /// </summary>
    public interface IExternalOccurrenceHandler
    {
        IEnumerable<IInstanceGroupedForType> GetExternalOccurrencesFor(IExternalArticle externalArticle);

        IEnumerable<IInstanceGroupedForType> GetExternalOccurrencesFor(IExternalRoom externalRoom);
    }
}
