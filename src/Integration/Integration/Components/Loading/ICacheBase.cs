/*
 * Generic cache contract: Store returns an internal id for a container, and that id later
 * retrieves it. Items can also be fetched by external id, or by either of two key kinds, where one
 * key may match several items. HasAnyInStorage lets a caller check an external id or key before
 * retrieving. The new() constraint on TId lets implementations create id instances directly.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Infrastructure.Framework.Concepts;

namespace Integration.Concepts.Components.Loading
{
    public interface ICacheBase<TNativeObject, TId, in TExtId, in TKey, in TOtherKey>
        where TNativeObject : class, IObjectContainer
        where TId : ConceptAs<string>, new()
        where TExtId : IExtId
        where TKey : GenericKey<object>
    {
        TId Store(TNativeObject container);

        TNativeObject Retrieve(TId internalId);

        TNativeObject Retrieve(TExtId extId);
        
        bool HasAnyInStorage(TExtId extId);

        bool HasAnyInStorage(TKey modelledKey);

        bool HasAnyInStorage(TOtherKey otherKey);

        IEnumerable<TNativeObject> Retrieve(TKey modelledKey);

        IEnumerable<TNativeObject> Retrieve(TOtherKey otherKey);

        /// <summary>
        /// Batch form of the other-key lookup, taking several keys in one call.
        /// </summary>
        IEnumerable<TNativeObject> Retrieve(IEnumerable<TOtherKey> otherKeys);

    }
}
