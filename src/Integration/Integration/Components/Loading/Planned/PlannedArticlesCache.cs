/*
 * Keeps planned article containers in three dictionaries: by an id derived from the external id,
 * by external id, and by key, where several containers may share one key. Store is the only writer
 * and updates all three maps; the other members only read, giving null, an empty list or an Empty
 * value for unknown entries, and throwing only when Retrieve gets an empty id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.Concepts.LoadingServices;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedArticlesCache<TNativeObject> : IPlannedArticleCache<TNativeObject> where TNativeObject : class, IPlannedArticleContainer
    {
        private readonly Dictionary<PlannedArticleId, TNativeObject> storage;
        private readonly Dictionary<PlannedArticleExtId, TNativeObject> storageByExtId;
        /// <summary>
        /// Each list holds the stored containers with that key; Store removes a list once it
        /// becomes empty.
        /// </summary>
        private readonly Dictionary<ArticleKey, List<TNativeObject>> storageByKey;

        public PlannedArticlesCache()
        {
            storage = new Dictionary<PlannedArticleId, TNativeObject>();
            storageByExtId = new Dictionary<PlannedArticleExtId, TNativeObject>();
            storageByKey = new Dictionary<ArticleKey, List<TNativeObject>>();
        }

        public PlannedArticleId Store(TNativeObject container)
        {
            if (container == null)
            { throw new ArgumentNullException(nameof(container)); }

            // Empty external ids are rejected because the id below is derived from the external
            // id.
            if (container.ExtID.IsEmpty())
            { throw new ArgumentException("It is not allowed to store an item with an empty ExternalID in the cache.", nameof(container)); }

            // The id is the external id cast to int and written as a decimal string, so an
            // external id that casts to 42 gives the id "42".
            PlannedArticleId id = new PlannedArticleId { Value = Convert.ToString((int)container.ExtID) };
            if (storage.ContainsKey(id))
            {
                // Storing an id again replaces the entry in the first two maps and moves the entry
                // in the key lists from the old container to the new one, under the new key.
                TNativeObject previous = storage[id];
                if (storageByKey.ContainsKey(previous.Key))
                {
                    storageByKey[previous.Key].Remove(previous);
                    if (storageByKey[previous.Key].Count == 0)
                    { storageByKey.Remove(previous.Key); }
                }
                storage[id] = container;
                storageByExtId[container.ExtID] = container;
                if (storageByKey.ContainsKey(container.Key))
                { storageByKey[container.Key].Add(container); }
                else
                { storageByKey.Add(container.Key, new List<TNativeObject> { container }); }
            }
            else
            {
                // For a new id all three maps gain the container; Dictionary.Add throws if its
                // external id is already a key in storageByExtId.
                storage.Add(id, container);
                storageByExtId.Add(container.ExtID, container);
                if (storageByKey.ContainsKey(container.Key))
                { storageByKey[container.Key].Add(container); }
                else
                { storageByKey.Add(container.Key, new List<TNativeObject> { container }); }
            }
            return id;
        }

        public TNativeObject Retrieve(PlannedArticleId internalID)
        {
            // Unlike the other lookups, an empty id throws here; an unknown id returns null.
            if (internalID.IsEmpty())
            { throw new ArgumentException("Retrieving an item from the cache by an empty ID is not allowed.", nameof(internalID)); }

            if (!storage.ContainsKey(internalID))
            { return default(TNativeObject); }

            return storage[internalID];
        }

        public TNativeObject Retrieve(PlannedArticleExtId extId)
        {
            if (HasAnyInStorage(extId))
            { return storageByExtId[extId]; }

            return default(TNativeObject);
        }
        public bool HasAnyInStorage(PlannedArticleExtId extId)
        {
            return storageByExtId.ContainsKey(extId);
        }

        public bool HasAnyInStorage(ModelledArticleKey modelledKey)
        {
            return storageByKey.ContainsKey(modelledKey);
        }

        /// <summary>
        /// Returns the cache's own list for that key, not a copy, or a new empty list.
        /// </summary>
        public IEnumerable<TNativeObject> Retrieve(ModelledArticleKey modelledKey)
        {
            if (HasAnyInStorage(modelledKey))
            { return storageByKey[modelledKey]; }

            return new List<TNativeObject>();
        }

        /// <summary>
        /// Unknown ids, an empty one included, give an empty key rather than an exception.
        /// </summary>
        public PlannedArticleKey ResolveToKey(PlannedArticleId id)
        {
            if (!storage.ContainsKey(id))
            { return PlannedArticleKey.Empty; }

            return storage[id].Key;
        }

        public PlannedArticleExtId ResolveToExtID(PlannedArticleId id)
        {
             if (!storage.ContainsKey(id))
             { return PlannedArticleExtId.Empty; }

             return storage[id].ExtID;
        }
    }
}
