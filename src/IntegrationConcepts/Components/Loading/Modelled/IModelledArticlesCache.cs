namespace Integration.Concepts.Components.Loading.Modelled
{
    using Concepts;
    using Model;

    /// <summary>
    /// Caches article objects and lets them be looked up by modelled id, external id or planned
    /// key. The lookups by external id and by planned key return null on a miss instead of
    /// throwing, so callers must check for null.
    /// </summary>
    public interface IModelledArticlesCache<TNativeObject> : ICacheBase<TNativeObject, ModelledArticleId, ModelledArticleExtId, ModelledArticleKey, PlannedArticleKey>
        where TNativeObject : class, IModelledArticleContainer
    {
        /// <summary>
        /// Returns an object from internal cache from extID value, returns null if value is not stored
        /// </summary>
        /// <param name="extId">External Id of modelled object</param>
        /// <returns>DataTransferObject associated with the extID if the object is cached, null otherwise</returns>
        TNativeObject GetByExtId(ModelledArticleExtId extId);

        /// <summary>
        /// Returns an object from internal cache from key value, returns null if value is not stored
        /// </summary>
        /// <param name="key">Key of modelled object</param>
        /// <returns>DataTransferObject associated with the key if the object is cached, null otherwise</returns>
        TNativeObject GetFirstOrDefaultByPlannedKey(PlannedArticleKey key);

        /// <summary>
        /// Determines whether instance with specified key is stored
        /// </summary>
        /// <param name="key">Planned key</param>
        /// <returns>True if it's stored</returns>
        bool IsCached(PlannedArticleKey key);

        /// <summary>
        /// Resolves Modelled id to key stored in cache
        /// </summary>
        /// <param name="id">Modelled identity</param>
        /// <returns>Key of entity</returns>
        ModelledArticleKey ResolveToKey(ModelledArticleId id);
        
        /// <summary>
        /// Resolves Modelled id to external id stored in cache
        /// </summary>
        /// <param name="id">Modelled identity</param>
        /// <returns>Extended Id of entity</returns>
        ModelledArticleExtId ResolveToExtId(ModelledArticleId id);
    }
}
