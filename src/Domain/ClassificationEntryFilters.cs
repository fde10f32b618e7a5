using Infrastructure.Data;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>Filters over the classification codes and the items classified by them.</summary>
    public static class ClassificationEntryFilters
    {
        /// <summary>Whether items classified under a code's sub-codes count as matches of the code.</summary>
        public enum IncludeIndirectMatches
        {
            No,
            Yes,
        }

        /// <summary>
        /// The codes the signed-in user may set at the given permission level or a stronger one
        /// (a lower number is a stronger level).
        /// </summary>
        public static DbFilter GetUserClassificationFilter(PermissionLevel forPermissionLevel)
        {
            return new DbFilter("id IN (SELECT id FROM classification_entry_user_can_set_view WHERE permission <= :permission AND id IS NOT NULL)",
                new ParamDictionary { { "permission", (int)forPermissionLevel } });
        }

        /// <summary>The systems classified by the code.</summary>
        public static DbFilter GetSystemsFilter(ClassificationEntry entry)
        {
            return new DbFilter("id IN (SELECT system_id FROM system_classification WHERE classification_entry_id = :classification_entry_id)",
                new ParamDictionary { { "classification_entry_id", entry.Id } });
        }
    }
}
