/*
 * Keeps modelled systems in memory and gives out one id per external id. Store registers a
 * container and returns its id. The other methods turn that id back into the container, its key or
 * its external id.
 */
using Infrastructure.Extensions;
using Infrastructure.Framework.Concepts;
using Integration.Concepts.Components.Concepts;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public class ModelledSystemsCache<TNativeObject> : IModelledSystemsCache<TNativeObject> where TNativeObject : class, IModelledSystemContainer
    {
        private readonly Dictionary<ModelledSystemId, TNativeObject> storage;

        public ModelledSystemsCache()
        {
            storage = new Dictionary<ModelledSystemId, TNativeObject>();
        }
        public IEnumerable<TNativeObject> Items => storage.Values;

        public ModelledSystemId Store(TNativeObject container)
        {
            container.ThrowIfNull(nameof(container));

            // Scans for a stored container with the same ExtID. FirstOrDefault gives null when
            // none matches. Storing a second container with an existing ExtID returns the first
            // container's id and keeps the first container.
            var id = storage.Where(stored => stored.Value.ExtID.Equals(container.ExtID)).Select(stored => stored.Key).FirstOrDefault();
            if (id == null)
            {
                id = new ModelledSystemId { Value = container.ExtID };
                storage.Add(id, container);
            }

            return id;
        }

        public ModelledSystemKey ResolveToKey(ModelledSystemId id)
        {
            id.ThrowIfNull(nameof(id));
            // An unknown id gives ModelledSystemKey.Empty instead of throwing. The lookups below
            // do the same with their own empty value, or default.
            if (!storage.ContainsKey(id))
                return ModelledSystemKey.Empty;
            else
                return storage[id].Key;
        }

        public ModelledSystemExtId ResolveToExtID(ModelledSystemId id)
        {
            id.ThrowIfNull(nameof(id));
            if (!storage.ContainsKey(id))
                return ModelledSystemExtId.Empty;
            else
                return storage[id].ExtID;
        }

        public TNativeObject Retrieve(ModelledSystemId id)
        {
            id.ThrowIfNull(nameof(id));
            if (!storage.ContainsKey(id))
                return default(TNativeObject);
            else
                return storage[id];
        }
    }
}
