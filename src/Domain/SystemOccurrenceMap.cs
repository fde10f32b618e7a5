using Infrastructure.ORM;

namespace Domain
{
    /// <summary>An occurrence's membership of a technical system (table system_occurrence_map).</summary>
    public class SystemOccurrenceMap : DbParametricItem
    {
        public int Id { get; set; }

        public System System { get; set; }

        public Occurrence Occurrence { get; set; }

        /// <summary>The member occurrence's id, as read with the relation; 0 when it was not read.</summary>
        public int OccurrenceId => Occurrence?.Id ?? 0;

        /// <summary>The system's id, as read with the relation; 0 when it was not read.</summary>
        public int SystemId => System?.Id ?? 0;
    }
}
