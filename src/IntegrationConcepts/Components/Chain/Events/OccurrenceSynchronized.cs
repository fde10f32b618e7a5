using Integration.Concepts.Infrastructure.Events;

namespace Integration.Concepts.Components.Chain.Events
{
    /// <summary>
    /// A planned occurrence was linked to or synchronised with its model instances.
    /// </summary>
    public class OccurrenceSynchronized : IEvent
    {
        public int OccurrenceId { get; set; }
    }
}
