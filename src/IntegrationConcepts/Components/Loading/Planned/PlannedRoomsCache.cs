namespace Integration.Concepts.Components.Loading.Planned
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using global::Infrastructure.Extensions;
	using global::Infrastructure.Framework.Concepts;

	using Integration.Concepts.Components.Concepts;

	/// <summary>
	/// In-memory cache for storage of native planned rooms with their external ids to avoid extra DB hits
	/// for repeated recurrence of same native object.
	/// </summary>
	/// <typeparam name="TNativeObject">Native planned room container to be stored.</typeparam>
	public class PlannedRoomsCache<TNativeObject> : IPlannedRoomsCache<TNativeObject>
		where TNativeObject : class, IPlannedRoomContainer
	{
		/// <summary>
		/// Dedicated cache storage.
		/// </summary>
		private readonly Dictionary<PlannedRoomId, TNativeObject> storage;

		/// <summary>
		/// Initializes a new instance of the <see cref="PlannedRoomsCache{TNativeObject}"/> class.
		/// </summary>
		public PlannedRoomsCache()
		{
			storage = new Dictionary<PlannedRoomId, TNativeObject>();
		}

		/// <inheritdoc />
		public IEnumerable<TNativeObject> Items => storage.Values;

		/// <inheritdoc />
		public PlannedRoomId Store(TNativeObject roomContainer)
		{
			_ = roomContainer.ThrowIfNull(nameof(roomContainer));

			// An empty external id has no integer to derive a key from, so it is rejected before
			// lookup.
			if (roomContainer.ExtID.IsEmpty())
			{
				throw new ArgumentException("It is not allowed to store an item with an empty ExternalID in the cache.", nameof(roomContainer));
			}

			// Linear scan over all stored rooms, so each Store costs O(n); storing the same
			// external id again returns the existing key and keeps the first container.
			var key = storage
				.Where(stored => stored.Value.ExtID.Equals((ConceptAs<int>)roomContainer.ExtID))
				.Select(stored => stored.Key)
				.FirstOrDefault();

			// Only reached for a new external id, so Add cannot hit a duplicate key through this
			// path.
			if (key == null)
			{
				// The internal id is the external id's integer as text, so external id 42 yields
				// key "42".
				key = new PlannedRoomId { Value = Convert.ToString((int)roomContainer.ExtID) };
				storage.Add(key, roomContainer);
			}

			return key;
		}

		/// <inheritdoc/>
		public PlannedRoomExtId ResolveToExtID(PlannedRoomId id)
		{
			// Unknown ids yield the empty external id instead of throwing.
			if (!storage.ContainsKey(id))
			{
				return PlannedRoomExtId.Empty;
			}

			return storage[id].ExtID;
		}

		/// <inheritdoc/>
		public TNativeObject Retrieve(PlannedRoomId id)
		{
			if (id.IsEmpty())
			{
				throw new ArgumentException("Retrieving an item from the cache by an empty ID is not allowed.", nameof(id));
			}

			if (!storage.ContainsKey(id))
			{
				return null;
			}

			return storage[id];
		}

		/// <inheritdoc/>
		public Tuple<PlannedRoomKey, PlannedRoomKey> ResolveToKey(PlannedRoomId id)
		{
			// Unknown ids yield a pair of empty keys, room key first, then space key.
			if (!storage.ContainsKey(id))
			{
				return Tuple.Create(PlannedRoomKey.Empty, PlannedRoomKey.Empty);
			}

			return Tuple.Create(storage[id].RoomKey, storage[id].SpaceKey);
		}
	}
}
