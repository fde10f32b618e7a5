/*
 * Loader of native planned occurrence containers that also loads domain occurrences by database
 * filter. It fetches by one planned system, by several systems grouped into a dictionary, by
 * article, by modelled instance keys, or by external ids. The first type parameter is invariant
 * because it appears inside Dictionary and List; only the relationship type is covariant.
 */
using System.Collections.Generic;
using Domain;
using Infrastructure.Framework.Occurrences;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Loading.Planned;

namespace Integration.Concepts.Components
{
    public interface IPlannedOccurrencesLoader<TNativeObject, out TNativeRelationshipObject> : ICanLoadOccurrencesByFilter
    where TNativeObject : IPlannedOccurrenceContainer
    {
        IEnumerable<TNativeObject> GetFromSystem(PlannedSystemExtId systemId);

        Dictionary<PlannedSystemExtId, List<TNativeObject>> GetOccurrencesGroupedBySystemId(IEnumerable<PlannedSystemExtId> systemId);

        IEnumerable<TNativeObject> GetFromItem(PlannedArticleExtId itemId);

        IEnumerable<TNativeObject> LoadByKeys(IEnumerable<ModelledInstanceKey> keys);

        IEnumerable<TNativeObject> FetchByExtIds(IEnumerable<PlannedOccurrenceExtId> extIDs);

        /// <summary>
        /// Both overloads return relationship objects, not occurrence containers; this one also
        /// narrows by system ids.
        /// </summary>
        IEnumerable<TNativeRelationshipObject> GetSystemRelationshipsNotFilteredByModel(IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds, IEnumerable<PlannedSystemExtId> systemIds);

        IEnumerable<TNativeRelationshipObject> GetSystemRelationshipsNotFilteredByModel(IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds);
    }
}
