using System.Collections.Generic;

namespace Domain
{
    /// <summary>The owners and priorities the occurrence property mapper offers as choices.</summary>
    public interface IOccurrencePropertyMapperSettings
    {
        IEnumerable<OccurrenceOwner> OccurrenceOwners { get; }

        IEnumerable<OccurrencePriority> OccurrencePriorities { get; }
    }
}
