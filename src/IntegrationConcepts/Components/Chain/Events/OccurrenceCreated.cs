using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Events;

namespace Integration.Concepts.Components.Chain.Events
{
    /// <summary>
    /// A planned occurrence was created for model components during the run.
    /// </summary>
    public class OccurrenceCreated : IEvent
    {
        public PlannedOccurrenceId OccurrenceId { get; set; }
    }
}
