/*
 * Keeps planned-article containers in memory and indexes each one three ways: by an internal id
 * made from its external id, by the external id itself, and by its article key, where each key
 * holds a bucket of containers keyed by external id. Store is the only writer and keeps the three
 * indexes consistent, so every other member only reads. A container stored again under the same
 * external id replaces the earlier entry in every index. The lookup methods return null, an empty
 * collection or an Empty value when nothing is found; only Retrieve by internal id throws, and
 * only when that id is empty.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Extensions;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedArticlesCache<TNativeObject>
        : IPlannedArticleCache<TNativeObject>
        where TNativeObject : class, IPlannedArticleContainer
    {
        private readonly Dictionary<PlannedArticleId, TNativeObject> storage;
        private readonly Dictionary<PlannedArticleExtId, TNativeObject> storageByExtId;

        /// <summary>
        /// Several containers can share one article key, so each key maps to a bucket of containers
        /// keyed by external id. Only containers with a non-empty key get a bucket.
        /// </summary>
        private readonly Dictionary<ArticleKey, Dictionary<PlannedArticleExtId, TNativeObject>>
            storageByKey;

        public PlannedArticlesCache()
        {
            this.storage = new Dictionary<PlannedArticleId, TNativeObject>();
            this.storageByExtId = new Dictionary<PlannedArticleExtId, TNativeObject>();
            this.storageByKey = new Dictionary<ArticleKey, Dictionary<PlannedArticleExtId, TNativeObject>>();
        }

        public PlannedArticleId Store(TNativeObject container)
        {
            container.ThrowIfNull("container");

            // Every index depends on the external id, so an empty one is refused before anything
            // is written.
            if (container.ExtID.IsEmpty())
            {
                throw new ArgumentException("It is not allowed to store an item with an empty ExternalID in the cache.", "container");
            }


            // The internal id is the external id converted to a string. Storing two containers
            // with the same external id gives the same id, so the second overwrites the first in
            // storage.
            var id = new PlannedArticleId { Value = Convert.ToString(container.ExtID) };
            // Drop the entry from the key bucket of the container stored before under this
            // external id, so a changed or cleared key leaves nothing behind under the old key.
            if (this.storageByExtId.TryGetValue(container.ExtID, out var previous)
                && this.storageByKey.TryGetValue(previous.Key, out var oldBucket)
                && oldBucket.Remove(container.ExtID) && oldBucket.Count == 0)
            {
                this.storageByKey.Remove(previous.Key);
            }

            // The new container is written to the id and external-id indexes after the old key
            // entry is removed, because that removal reads the previous container from
            // storageByExtId.
            this.storage[id] = container;
            this.storageByExtId[container.ExtID] = container;

            // A container with an empty key is reachable only by id or external id. Any bucket
            // entry it had under an earlier key was already removed above.
            if (!container.Key.IsEmpty)
            {
                Dictionary<PlannedArticleExtId, TNativeObject> bucket;

                if (this.storageByKey.TryGetValue(container.Key, out bucket))
                {
                    bucket[container.ExtID] = container;
                }
                else
                {
                    this.storageByKey[container.Key] = new Dictionary<PlannedArticleExtId, TNativeObject> { { container.ExtID, container } };
                }
            }

            return id;
        }

        public TNativeObject Retrieve(PlannedArticleId internalId)
        {
            // An empty id throws here, while an id that was never stored just returns null.
            if (internalId.IsEmpty())
            {
                throw new ArgumentException("Retrieving an item from the cache by an empty ID is not allowed.", "internalId");
            }

            if (!this.storage.ContainsKey(internalId))
            {
                return null;
            }

            return this.storage[internalId];
        }

        public TNativeObject Retrieve(PlannedArticleExtId extId)
        {
            // An empty external id is never stored, so it falls through and returns null.
            if (this.HasAnyInStorage(extId))
            {
                return this.storageByExtId[extId];
            }

            return null;
        }

        public bool HasAnyInStorage(PlannedArticleExtId extId)
        {
            return this.storageByExtId.ContainsKey(extId);
        }

        public bool HasAnyInStorage(ModelledArticleKey modelledKey)
        {
            // Empty keys never get a bucket, so this returns false without a lookup.
            if (modelledKey.IsEmpty)
            {
                return false;
            }

            return this.storageByKey.ContainsKey(modelledKey);
        }

        public IEnumerable<TNativeObject> Retrieve(ModelledArticleKey modelledKey)
        {
            if (this.HasAnyInStorage(modelledKey))
            {
                // This returns the bucket's live Values view, not a copy, so a later Store under
                // the same key changes what the caller sees.
                return this.storageByKey[modelledKey].Values;
            }

            return new List<TNativeObject>();
        }

        public PlannedArticleKey ResolveToKey(PlannedArticleId id)
        {
            // Ids that were never stored resolve to PlannedArticleKey.Empty instead of throwing.
            if (!this.storage.ContainsKey(id))
            {
                return PlannedArticleKey.Empty;
            }

            return this.storage[id].Key;
        }

        public PlannedArticleExtId ResolveToExtID(PlannedArticleId id)
        {
            if (!this.storage.ContainsKey(id))
            {
                return PlannedArticleExtId.Empty;
            }

            return this.storage[id].ExtID;
        }
    }
}
