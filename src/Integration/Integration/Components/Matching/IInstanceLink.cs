/*
 * Pairs one modelled instance's info with one planned occurrence's info.
 */
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Matching
{
    public interface IInstanceLink
    {
        ModelledInstanceInfo Modelled { get; }

        PlannedOccurrenceInfo Planned { get; }
    }
}
