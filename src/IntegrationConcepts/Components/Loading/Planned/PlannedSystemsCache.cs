/*
 * Keeps planned-system containers keyed by an id derived from their external id, so each distinct
 * ExtID is stored once. Store registers a container and returns its id, which the resolve and
 * retrieve methods then look up, giving empty or null results for unknown ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{    
    public class PlannedSystemsCache<TNativeObject> 
        : IPlannedSystemsCache<TNativeObject> where TNativeObject : class, IPlannedSystemContainer
    {
        readonly Dictionary<PlannedSystemId, TNativeObject> storage = new Dictionary<PlannedSystemId, TNativeObject>();

        public IEnumerable<TNativeObject> Items => storage.Values;
        
        public PlannedSystemId Store(TNativeObject container)
        {
            // ReSharper disable once SafeThrowIfNull
            container.ThrowIfNull(nameof(container));
            
            if (container.ExtID.IsEmpty())
                throw new ArgumentException(
                    "It is not allowed to store an item with an empty ExternalID in the cache.", nameof(container));

            // Linear scan over stored values: if a stored container has an equal ExtID, its
            // existing id is returned and the new container is not added, so the first one stored
            // wins.
            var id = storage.Where(stored => stored.Value.ExtID.Equals(container.ExtID)).Select(stored => stored.Key).FirstOrDefault();
                    
            if (id == null)
            {
                // The id's value is the ExtID converted to a string.
                id = new PlannedSystemId { Value = Convert.ToString(container.ExtID) };
                storage.Add(id, container);
            }

            return id;
        }

        public PlannedSystemExtId ResolveToExtID(PlannedSystemId id)
        {
            if (!storage.ContainsKey(id))
                return PlannedSystemExtId.Empty;

            return storage[id].ExtID;
        }

        /// <summary>
        /// An unknown id yields a key built from null rather than an exception.
        /// </summary>
        public PlannedSystemKey ResolveToKey(PlannedSystemId id, Discipline discipline)
        {
            if (!storage.ContainsKey(id))
                return new PlannedSystemKey(null);

            return storage[id].GetKey(discipline);
        }

        public TNativeObject Retrieve(PlannedSystemId id)
        {
            // Only an empty id throws; an id missing from the cache returns null.
            if (id.IsEmpty())
                throw new ArgumentException(
                    "Retrieving an item from the cache by an empty ID is not allowed.", nameof(id));
                    
            return !storage.ContainsKey(id) ? null : storage[id];
        }
    }
}
