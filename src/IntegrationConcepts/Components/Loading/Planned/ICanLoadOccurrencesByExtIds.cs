/*
 * Declares one capability that IPlannedOccurrencesLoader inherits: fetching planned-occurrence
 * containers in a batch by their external ids.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface ICanLoadOccurrencesByExtIds<TNativeObject> where TNativeObject : IPlannedOccurrenceContainer
    {
        IEnumerable<TNativeObject> FetchByExtIds(IEnumerable<PlannedOccurrenceExtId> extIDs);
    }
}
