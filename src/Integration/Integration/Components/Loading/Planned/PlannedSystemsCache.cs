/*
 * Caches containers under PlannedSystemId keys derived from their external IDs. Store removes
 * duplicates by ExtID, so every distinct ExtID maps to exactly one stored container and one key.
 * The resolve methods and Retrieve look containers up by that key. An unknown id gives an empty or
 * default result rather than an exception. Only null containers, empty ExtIDs and empty lookup ids
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned {
	public class PlannedSystemsCache<TNativeObject> : IPlannedSystemsCache<TNativeObject> where TNativeObject : class, IPlannedSystemContainer {
		private readonly Dictionary<PlannedSystemId, TNativeObject> storage;
		
		public PlannedSystemsCache() {
			storage = new Dictionary<PlannedSystemId, TNativeObject> ();
		}
		
		public IEnumerable<TNativeObject> Items {
			get { return storage.Values; }
		}
		
		public PlannedSystemId Store(TNativeObject container) {
			if (container == null) {
				throw new ArgumentNullException ("container");
			}
			if (container.ExtID.IsEmpty ()) {
				throw new ArgumentException ("It is not allowed to store an item with an empty ExternalID in the cache.", "container");
			}

			// This does a linear scan over the stored values comparing ExtID. If the ExtID is
			// already present, the existing key is returned and the new container is discarded, so
			// the first stored container wins.
			var key = (from stored in storage
					   where stored.Value.ExtID.Equals (container.ExtID)
					   select stored.Key).FirstOrDefault ();
			if (key == null) {
				// The key's Value is the string form of ExtID.Value. For example, an ExtID value
				// of 42 gives the key "42".
				key = new PlannedSystemId { Value = Convert.ToString (container.ExtID.Value) };
				storage.Add (key, container);
			}
			return key;
		}
		
		public PlannedSystemExtId ResolveToExtID(PlannedSystemId id) {
			if (!storage.ContainsKey (id)) {
				return PlannedSystemExtId.Empty;
			}
			return storage[id].ExtID;
		}

		public PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline) {
			if (!storage.ContainsKey (id)) {
				return new PlannedSystemKey (null);
			}
			return storage[id].GetKey (discipline);
		}
		
		public TNativeObject Retrieve(PlannedSystemId id) {
			// An empty id throws here before any lookup. An unknown non-empty id falls through and
			// returns null, because TNativeObject is a class.
			if (id.IsEmpty ()) {
				throw new ArgumentException ("Retrieving an item from the cache by an empty ID is not allowed.", "id");
			}
			if (!storage.ContainsKey (id)) {
				return default (TNativeObject);
			}
			return storage[id];
		}
	}
}
