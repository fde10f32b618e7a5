using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>A technical system that occurrences are components of.</summary>
    public class System : DbParametricItem, ISupportFile<SystemFile>
    {
        public int Id { get; set; }

        public string Number { get; set; }

        public string Name { get; set; }

        public string ProjectId { get; set; }

        /// <summary>The GlobalId of the IFC system the system was imported from; null for none.</summary>
        public string Guid { get; set; }

        /// <summary>The system's base component: the occurrence that stands for the system itself; null for none.</summary>
        public Occurrence SystemComponent { get; set; }

        /// <summary>The occurrences that are members of the system (table system_occurrence_map).</summary>
        public DbFilter OccurrencesFilter =>
            new DbFilter("occurrence_id IN (SELECT occurrence_id FROM system_occurrence_map WHERE system_id = :system_id)",
                new ParamDictionary { { "system_id", Id } });

        public string NumberAndName => string.IsNullOrEmpty(Number) ? Name : Number + " " + Name;

        /// <summary>A system may be edited only by a user with write rights on systems.</summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return !user.SystemRights.HasWritePermission();
        }
    }
}
