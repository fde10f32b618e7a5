using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Services
{
    /// <summary>The occurrences of the database that the sync's command chain works on, by their id in the sync.</summary>
    public interface IOccurrencesManager
    {
        Occurrence GetByID(PlannedOccurrenceId id);
    }
}
