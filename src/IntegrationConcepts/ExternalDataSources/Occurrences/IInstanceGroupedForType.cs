using System.Collections.Generic;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// The model instances of one type (external article) in one room (null when they are in no
    /// room).
    /// </summary>
    public interface IInstanceGroupedForType
    {
        IExternalArticle Article { get; }

        IExternalRoom Room { get; }

        IEnumerable<IExternalOccurrence> Instances { get; }
    }
}
