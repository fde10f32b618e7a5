
/*
 * Pairs a modelled instance with a planned occurrence, each exposing its linked article.
 */
namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedInstanceWithExtraInfo
    {
        IModelledInstanceWithExtraInfo ModelledInstance { get; }
        IPlannedOccurrenceWithExtraInfo PlannedOccurrence { get; }
    }
}
