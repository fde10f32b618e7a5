/*
 * Declares the full planned-occurrence loader. It combines the filter, key and external-id load
 * capabilities with grouped lookups by system, article and room. It also fetches system
 * relationship objects of the second type argument for given occurrence ids.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrencesLoader<TNativeObject, out TNativeRelationshipObject> :
        ICanLoadOccurrencesByFilter, ICanLoadOccurrencesByKeys<TNativeObject>,
        ICanLoadOccurrencesByExtIds<TNativeObject> where TNativeObject : IPlannedOccurrenceContainer
    {
        /// <summary>
        /// Returns a concrete Dictionary, so callers receive a list of occurrences for each system
        /// external id.
        /// </summary>
        Dictionary<PlannedSystemExtId, List<TNativeObject>> GetOccurrencesGroupedBySystemId(
            IEnumerable<PlannedSystemExtId> systemExtIds);

        IEnumerable<TNativeObject> GetFromItem(PlannedArticleExtId itemId);
        /// <summary>
        /// The batch form of GetFromItem groups results by article external id. GetFromRooms does
        /// the same by room external id.
        /// </summary>
        IEnumerable<IGrouping<PlannedArticleExtId, TNativeObject>> GetFromItems(IEnumerable<PlannedArticleExtId> itemId);
        IEnumerable<IGrouping<PlannedRoomExtId, TNativeObject>> GetFromRooms(IEnumerable<PlannedRoomExtId> roomIds);

        /// <summary>
        /// Restricts the returned relationships to the given system ids.
        /// </summary>
        IEnumerable<TNativeRelationshipObject>
            GetSystemRelationshipsNotFilteredByModel(
                IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds,
                IEnumerable<PlannedSystemExtId> systemIds);
        
        /// <summary>
        /// This overload takes only occurrence ids and has no system filter.
        /// </summary>
        IEnumerable<TNativeRelationshipObject>
            GetSystemRelationshipsNotFilteredByModel(IEnumerable<PlannedOccurrenceExtId> allOccurrenceIds);

    }
}
