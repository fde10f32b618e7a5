using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>The occurrences that are members of technical systems (system_occurrence_map).</summary>
    public static class SystemOccurrencesFilters
    {
        /// <summary>The member occurrences of the systems.</summary>
        public static DbFilter OccurrencesInSystems(IEnumerable<System> systems)
        {
            return DbFilter.For<Occurrence>(f => f.Where(o => o.Id).In(
                "SELECT m.occurrence_id FROM system_occurrence_map m WHERE m.system_id = ANY(:system_ids)",
                new KeyValuePair<string, object>("system_ids", systems.Select(s => s.Id).ToArray())));
        }

        /// <summary>The member occurrences of the systems the system components (occurrences) stand for.</summary>
        public static DbFilter OccurrencesForSystemComponent(IEnumerable<Occurrence> systemComponents)
        {
            return DbFilter.For<Occurrence>(f => f.Where(o => o.Id).In(
                "SELECT m.occurrence_id FROM system_occurrence_map m JOIN tdb_system s ON s.id = m.system_id WHERE s.system_component_id = ANY(:component_ids)",
                new KeyValuePair<string, object>("component_ids", systemComponents.Select(c => c.Id).ToArray())));
        }
    }
}
