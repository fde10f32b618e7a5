/*
 * Keeps modelled room containers in memory, one per external ID, keyed by a ModelledRoomId built
 * from the container's ExtID. Store registers a container and returns its ID. The other methods
 * translate between that ID, the external ID and the container's Key. Empty input to Store or
 * Retrieve raises ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Concepts;
using JetBrains.Annotations;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public class ModelledRoomsCache<TNativeObject> : IModelledRoomsCache<TNativeObject>
        where TNativeObject : class, IModelledRoomContainer
    {
        /// <summary>
        /// Keys copy ExtID.Value, so the external-ID lookups rebuild a key in the same way instead
        /// of searching the stored values.
        /// </summary>
        private readonly Dictionary<ModelledRoomId, TNativeObject> storage;

        public ModelledRoomsCache()
        {
            storage = new Dictionary<ModelledRoomId, TNativeObject>();
        }

        public ModelledRoomId Store(TNativeObject container)
        {
            container.ThrowIfNull(nameof(container));

            if (container.ExtID.IsEmpty())
            {
                throw new ArgumentException(
                    "It is not allowed to store an item with an empty ExternalID in the cache.",
                    nameof(container));
            }

            // A linear scan by ExtID. Storing a second container with an equal ExtID returns the
            // first one's ID and keeps the first container.
            var id = storage.Where(stored => stored.Value.ExtID.Equals(container.ExtID))
                .Select(stored => stored.Key).FirstOrDefault();
            if (id == null)
            {
                id = new ModelledRoomId { Value = container.ExtID.Value };
                storage.Add(id, container);
            }
            return id;
        }

        public TNativeObject Retrieve(ModelledRoomId id)
        {
            if (id.IsEmpty())
            {
                throw new ArgumentException("Retrieving an item from the cache by an empty ID is not allowed.",
                    nameof(id));
            }

            // A missing ID makes the dictionary indexer throw KeyNotFoundException.
            return storage[id];
        }

        public bool HasAnyInStorage(ModelledRoomExtId extId)
        {
            // A freshly built key matches only if ModelledRoomId equality compares Value.
            var id = new ModelledRoomId {Value = extId.Value};
            return storage.ContainsKey(id);
        }

        public TNativeObject GetByExtId(ModelledRoomExtId extId)
        {
            var id = new ModelledRoomId {Value = extId.Value};
            if (storage.ContainsKey(id))
            {
                return storage[id];
            }
            // An unknown external ID yields null rather than an exception.
            return null;
        }

        public ModelledRoomId ResolveToId(ModelledRoomExtId extId)
        {
            if (HasAnyInStorage(extId))
            {
                return new ModelledRoomId {Value = extId.Value};
            }

            // Unlike GetByExtId, an unknown external ID is an error here.
            throw new NotSupportedException($"Could not find key {extId} in cache. This is expected to always be the case for IFC, but not necessarily for revit.");
        }

        public ModelledRoomExtId ResolveToExtId(ModelledRoomId id)
        {
            if (!storage.ContainsKey(id))
            {
                // Unknown IDs map to Empty instead of throwing, and ResolveToKey does the same.
                return ModelledRoomExtId.Empty;
            }

            return storage[id].ExtID;
        }

        public ModelledRoomKey ResolveToKey(ModelledRoomId id)
        {
            if (!storage.ContainsKey(id))
            {
                return ModelledRoomKey.Empty;
            }

            return storage[id].Key;
        }

        /// <summary>
        /// Live view of the stored containers, so it reflects later Store calls.
        /// </summary>
        public IEnumerable<TNativeObject> Items => storage.Values;
    }
}
