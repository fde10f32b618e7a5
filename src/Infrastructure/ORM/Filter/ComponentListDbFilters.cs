using System.Collections.Generic;
using Domain;

namespace Infrastructure.ORM.Filter
{
    /// <summary>
    /// The filters of a system's component list: the occurrences that are members of technical
    /// systems (table system_occurrence_map).
    /// </summary>
    public interface IComponentListDbFilters
    {
        /// <summary>The member occurrences of the systems.</summary>
        DbFilter CreateMembersBySystemsFilter(IEnumerable<Domain.System> systems);

        /// <summary>The member occurrences of the systems the given system components stand for.</summary>
        DbFilter CreateOccurrencesInSystemComponentSystemsFilter(IEnumerable<Occurrence> occurrences);
    }

    public class ComponentListDbFilters : IComponentListDbFilters
    {
        public DbFilter CreateMembersBySystemsFilter(IEnumerable<Domain.System> systems)
        {
            return SystemOccurrencesFilters.OccurrencesInSystems(systems);
        }

        public DbFilter CreateOccurrencesInSystemComponentSystemsFilter(IEnumerable<Occurrence> occurrences)
        {
            return SystemOccurrencesFilters.OccurrencesForSystemComponent(occurrences);
        }
    }
}
