using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Services
{
    /// <summary>
    /// The planned (database) occurrences the occurrence chain works on, by their internal id.
    /// </summary>
    public interface IOccurrencesManager
    {
        /// <summary>
        /// Null when no occurrence has the id.
        /// </summary>
        Occurrence GetByID(PlannedOccurrenceId id);
    }
}
