/*
 * Finds planned-article containers either through the cache or through the loader, and records
 * every container it hands out in the cache. Lookups start from a database filter, from planned
 * occurrence ids resolved to external ids, or from modelled article ids resolved to keys, using
 * resolver functions passed to the constructor. The related and linked lookups first check the
 * cache, then load everything still missing in one loader call. After that they merge the results
 * and store each article they found, which gives it an internal id. GetByID and the Resolve
 * methods work only on ids that an earlier Store has produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedArticlesRepository<TNativeObject>
        : IPlannedArticlesRepository<TNativeObject>
        where TNativeObject : class, IPlannedArticleContainer
    {
        private readonly IPlannedArticleCache<TNativeObject> cache;
        private readonly IPlannedArticlesLoader<TNativeObject> loader;
        private readonly Func<PlannedOccurrenceId, PlannedArticleExtId> resolveToExtId;
        private readonly Func<ModelledArticleId, ModelledArticleKey> resolveToKey;

        public PlannedArticlesRepository(
            IPlannedArticleCache<TNativeObject> cache,
            IPlannedArticlesLoader<TNativeObject> loader,
            Func<PlannedOccurrenceId, PlannedArticleExtId> resolveToExtId,
            Func<ModelledArticleId, ModelledArticleKey> resolveToKey)
        {
            this.cache = cache;
            this.loader = loader;
            this.resolveToExtId = resolveToExtId;
            this.resolveToKey = resolveToKey;
        }

        TNativeObject IPlannedArticlesRepository<TNativeObject>.GetByID(PlannedArticleId internalID)
        {
            var item = this.cache.Retrieve(internalID);

            // GetByID expects an id that an earlier lookup in this repository has already stored.
            // Unlike the cache, it throws when the id is unknown.
            if (null == item)
            {
                throw new InvalidOperationException(string.Format("The item is not in the cache (id=\"{0}\")", internalID));
            }

            return item;
        }

        public IEnumerable<PlannedArticleInfo> GetByDbFilter(DbFilter filter)
        {
            // This is an iterator, so nothing is loaded or cached until the caller enumerates it.
            // Enumerating it twice loads and stores the containers twice.
            var requested = this.loader.LoadBy(filter);

            foreach (var container in requested)
            {
                yield return new PlannedArticleInfo
                    {
                        Id = this.cache.Store(container),
                        Description = container.Description,
                        Status = RequestStatus.Existing
                    };
            }
        }

        /// <summary>
        /// Retrieves planned articles containers by the db-filter.
        /// The method loads planned articles, saves the found containers in the cache, and returns containers.
        /// </summary>
        /// <remarks>No relations are recalulated, and key values are not interpreted.</remarks>
        /// <param name="filter">Filter on planned articles.</param>
        /// <returns>List of found containers.</returns>
        public IEnumerable<TNativeObject> GetContainersByDbFilter(DbFilter filter)
        {
            // The result is made into a list first, so every container is cached before the method
            // returns and the loader runs only once.
            var requested = this.loader.LoadBy(filter).AsList();

            foreach (var container in requested)
            {
                this.cache.Store(container);
            }

            return requested;
        }

        /// <summary>
        /// Retrieves collection of RelatedItem where each RelatedItem contains ReleatedTo that is an initial external ID 
        /// and item that is linked or not linked data model of planned article.
        /// </summary>
        /// <param name="occurrenceIds">List of external IDs of planned occurrences.</param>
        /// <returns>Collection of RelatedItems.</returns>
        public IEnumerable<IRelatedItem<PlannedArticleInfo, PlannedOccurrenceId>> GetRelatedTo(IEnumerable<PlannedOccurrenceId> occurrenceIds)
        {
            // The first ToList runs resolveToExtId once per occurrence before the cache is
            // checked. Duplicate occurrence ids stay as separate entries.
            var idMap = occurrenceIds
                .Select(x => new { ID = x, ArticleID = this.resolveToExtId(x) })
                .ToList()
                .Select(x => new { x.ID, x.ArticleID, IsArticleLoaded = !x.ArticleID.IsEmpty() && this.cache.HasAnyInStorage(x.ArticleID), Article = this.cache.Retrieve(x.ArticleID) })
                .ToList();

            var loadedArticles = idMap
                .Any(x => !x.IsArticleLoaded) ?
                    this.loader.LoadBy(idMap.Where(x => !x.IsArticleLoaded).Select(x => x.ArticleID)).ToList()
                    : new List<TNativeObject>();

            // The same anonymous type is used again, which is what allows the result to be
            // assigned back to idMap. Its member names, types and order must match the projection
            // above exactly.
            idMap = idMap.Select(x => new
            {
                x.ID,
                x.ArticleID,
                IsArticleLoaded = x.IsArticleLoaded || loadedArticles.Any(a => a.ExtID.Equals(x.ArticleID)),
                Article = x.Article ?? loadedArticles.FirstOrDefault(a => a.ExtID.Equals(x.ArticleID))
            })
                .ToList();

            var result = idMap.Select(x =>
                new RelatedItem<PlannedArticleInfo, PlannedOccurrenceId>
                    {
                        RelatedTo = x.ID,
                        Item = new PlannedArticleInfo
                            {
                                Id = x.IsArticleLoaded ? this.cache.Store(x.Article) : PlannedArticleId.Empty,
                                Status = x.IsArticleLoaded ? RequestStatus.Existing : RequestStatus.Null,
                                Description = x.IsArticleLoaded ? x.Article.Description : string.Empty
                            }
                    })
                .ToList();

            return result;
        }

        /// <summary>
        /// Retrieves collection of RelatedItem where each RelatedItem contains ReleatedTo that is an model ID (not internal ID)
        /// and item that is linked or not linked data model of planned article.
        /// </summary>
        /// <param name="modelledIds">List of modelled IDs.</param>
        /// <returns>Collection of RelatedItems.</returns>
        public IEnumerable<IRelatedItem<PlannedArticleInfo, ModelledArticleId>> GetLinkedTo(IEnumerable<ModelledArticleId> modelledIds)
        {
            var idMap = modelledIds
                .Select(x => new { ID = x, Key = this.resolveToKey(x) })
                .ToList()
                .Select(x => new { x.ID, x.Key, IsLoaded = !x.Key.IsEmpty && this.cache.HasAnyInStorage(x.Key), Linked = this.cache.Retrieve(x.Key).FirstOrDefault() })
                .ToList();

            // Unlike GetRelatedTo, entries with an empty key are left out of the load and end up
            // not loaded.
            var loadedArticles = idMap
                .Any(x => !x.IsLoaded && !x.Key.IsEmpty) ?
                    this.loader.LoadBy(idMap.Where(x => !x.IsLoaded && !x.Key.IsEmpty).Select(x => x.Key)).ToList()
                    : new List<TNativeObject>();

            idMap = idMap.Select(x => new
            {
                x.ID,
                x.Key,
                IsLoaded = x.IsLoaded || ((!x.Key.IsEmpty) && loadedArticles.Any(a => a.Key.Equals(x.Key))),
                Linked = x.Linked ?? loadedArticles.FirstOrDefault(a => a.Key.Equals(x.Key))
            })
                .ToList();

            // There is no ToList here, so the cache Store calls happen only when the caller
            // enumerates the result, and again on each enumeration. Entries not found get status
            // None.
            var result = idMap.Select(x =>
                new RelatedItem<PlannedArticleInfo, ModelledArticleId>
                {
                    RelatedTo = x.ID,
                    Item = new PlannedArticleInfo
                    {
                        Id = x.IsLoaded ? this.cache.Store(x.Linked) : PlannedArticleId.Empty,
                        Status = x.IsLoaded ? RequestStatus.Existing : RequestStatus.None,
                        Description = x.IsLoaded ? x.Linked.Description : string.Empty
                    }
                });

            return result;
        }

        /// <summary>
        /// Both Resolve methods only delegate to the cache, so an id that was never stored returns
        /// an Empty value.
        /// </summary>
        public PlannedArticleKey ResolveToKey(PlannedArticleId id)
        {
            return this.cache.ResolveToKey(id);
        }

        public PlannedArticleExtId ResolveToExtId(PlannedArticleId id)
        {
            return this.cache.ResolveToExtID(id);
        }
    }
}
