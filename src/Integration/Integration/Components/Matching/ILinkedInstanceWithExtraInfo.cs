/*
 * Links an enriched modelled instance with an enriched planned occurrence.
 */
namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedInstanceWithExtraInfo
    {
        IModelledInstanceWithExtraInfo ModelledInstance { get; }

        IPlannedOccurrenceWithExtraInfo PlannedOccurrence { get; }
    }
}
