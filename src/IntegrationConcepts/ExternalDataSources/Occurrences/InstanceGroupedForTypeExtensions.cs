using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.ExternalDataSources.Rooms;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    public static class InstanceGroupedForTypeExtensions
    {
        /// <summary>The model rooms the groups are in, each once; groups in no room add none.</summary>
        public static IEnumerable<IExternalRoom> GetNonNullDistinctRooms(this IEnumerable<IInstanceGroupedForType> groups)
        {
            return groups.Select(g => g.Room).Where(r => r != null).Distinct();
        }
    }
}
