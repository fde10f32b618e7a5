/*
 * Declares loading of planned-occurrence containers by ModelledInstanceKey values, the same key
 * type that IPlannedOccurrencesCache gives ICacheBase.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface ICanLoadOccurrencesByKeys<TNativeObject> where TNativeObject : IPlannedOccurrenceContainer
    {
        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<ModelledInstanceKey> keys);
    }
}
