/*
 * Looks up planned occurrence containers by id and reads a single identifier from each one. The
 * three overrides give CacheBase the container's ExtID and Key, and turn a ModelledInstanceKey
 * into a planned key.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned {
	public class PlannedOccurrencesCache<TNativeObject>
		: CacheBase<TNativeObject, PlannedOccurrenceId, PlannedOccurrenceExtId, PlannedOccurrenceKey, ModelledInstanceKey>,
			IPlannedOccurrencesCache<TNativeObject>
		where TNativeObject : class, IPlannedOccurrenceContainer {
		/// <summary>
		/// Each Resolve method returns its type's Empty value when TryGetById finds nothing, so an
		/// unknown id yields PlannedOccurrenceKey.Empty here rather than an exception.
		/// </summary>
		public PlannedOccurrenceKey ResolveToKey(PlannedOccurrenceId id) {
			return !TryGetById(id, out var container) ? PlannedOccurrenceKey.Empty : container.Key;
		}
		public PlannedOccurrenceExtId ResolveToExtId(PlannedOccurrenceId id) {
			return !TryGetById(id, out var container) ? PlannedOccurrenceExtId.Empty : container.ExtID;
		}
		public PlannedArticleExtId ResolveToArticleExtId(PlannedOccurrenceId id) {
			return !TryGetById(id, out var container) ? PlannedArticleExtId.Empty : container.ArticleExtId;
		}
		public PlannedRoomExtId ResolveToRoomExtId(PlannedOccurrenceId id) {
			return !TryGetById(id, out var container) ? PlannedRoomExtId.Empty : container.RoomExtId;
		}
		public PlannedSystemExtId ResolveToSystemExtId(PlannedOccurrenceId id) {
			return !TryGetById(id, out var container) ? PlannedSystemExtId.Empty : container.SystemExtId;
		}

		/// <summary>
		/// Only the modelled key's Value is carried over, so a modelled key and a planned key
		/// holding the same value count as the same key.
		/// </summary>
		protected override PlannedOccurrenceKey ConvertKey(ModelledInstanceKey otherKey) => new PlannedOccurrenceKey(otherKey.Value); 
		protected override PlannedOccurrenceExtId GetExtId(TNativeObject container) => container.ExtID;
		protected override PlannedOccurrenceKey GetKey(TNativeObject container) => container.Key;
	}
}
