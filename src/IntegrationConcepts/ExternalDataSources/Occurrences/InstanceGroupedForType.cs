using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.ExternalDataSources.Articles;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>The model instances of one type in one room (null: in no room).</summary>
    public class InstanceGroupedForType : IInstanceGroupedForType
    {
        public InstanceGroupedForType(IExternalArticle article, IExternalRoom room, IEnumerable<IExternalOccurrence> instances)
        {
            Article = article;
            Room = room;
            Instances = instances.ToList();
        }

        public IExternalArticle Article { get; }

        public IExternalRoom Room { get; }

        public IEnumerable<IExternalOccurrence> Instances { get; }
    }
}
