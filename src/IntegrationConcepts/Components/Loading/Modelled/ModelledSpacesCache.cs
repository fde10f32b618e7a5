/*
 * Keeps modelled space containers in memory, one per external ID, keyed by a ModelledSpaceId whose
 * Value is set from the container's ExtID. Store registers a container and returns its ID, and
 * Retrieve gives the container back. The Resolve methods map an ID to the stored container's ExtID
 * or Key.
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
    public class ModelledSpacesCache<TNativeObject> : IModelledSpacesCache<TNativeObject>
        where TNativeObject : class, IModelledSpaceContainer
    {
        private readonly Dictionary<ModelledSpaceId, TNativeObject> storage;

        public ModelledSpacesCache()
        {
            storage = new Dictionary<ModelledSpaceId, TNativeObject>();
        }

        public ModelledSpaceId Store(TNativeObject container)
        {
            container.ThrowIfNull(nameof(container));

            if (container.ExtID.IsEmpty())
            {
                throw new ArgumentException(
                    "It is not allowed to store an item with an empty ExternalID in the cache.",
                    nameof(container));
            }

            // A container whose ExtID equals one already stored is not added, and the existing ID
            // is returned instead.
            var id = storage.Where(stored => stored.Value.ExtID.Equals(container.ExtID)).
                Select(stored => stored.Key).FirstOrDefault();
            if (id == null)
            {
                id = new ModelledSpaceId { Value = container.ExtID };
                storage.Add(id, container);
            }
            return id;
        }

        public TNativeObject Retrieve(ModelledSpaceId id)
        {
            if (id.IsEmpty())
            {
                throw new ArgumentException("Retrieving an item from the cache by an empty ID is not allowed.",
                    nameof(id));
            }

            // An unknown ID makes the dictionary indexer throw KeyNotFoundException.
            return storage[id];
        }

        public ModelledRoomExtId ResolveToExtId(ModelledSpaceId id)
        {
            if (!storage.ContainsKey(id))
            {
                // Unknown IDs give Empty rather than an exception, and ResolveToKey does the same.
                return ModelledRoomExtId.Empty;
            }

            return storage[id].ExtID;
        }

        public ModelledRoomKey ResolveToKey(ModelledSpaceId id)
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
