/*
 * Defines a scope as two separate sequences: the modelled instances and the planned occurrences
 * that fall within it.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Matching
{
    public interface IInstancesAndOccurrencesScope
    {
        IEnumerable<ModelledInstanceInfo> GetModelledInstances();

        IEnumerable<PlannedOccurrenceInfo> GetPlannedOccurrences();
    }
}
