/*
 * A contract that takes a scope over planned occurrence info and modelled instance info and
 * returns LinkedInstanceOccurrence items for that scope.
 */
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Components.LinkedDataModel;
using Integration.Concepts.Components.Scoping;

namespace Integration.Concepts.Components.Matching
{
    public interface ILoadAndMatchInstancesWithRelatedItems
    {
        System.Collections.Generic.IEnumerable<LinkedInstanceOccurrence> LoadAndMatchInScope(IPlannedAndModelledScopeOf<PlannedOccurrenceInfo, ModelledInstanceInfo> scope);
    }
}
