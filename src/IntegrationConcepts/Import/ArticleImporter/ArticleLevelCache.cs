/*
 * Keeps an in-memory copy of article levels and of the ids of levels that hold articles, for use
 * during an article import. Load fills both from the item cache and the service, and must run
 * before any lookup. CreateLevel saves new levels and records them locally. OnArticleCreated keeps
 * the set of levels with articles current as articles are imported.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.Services;
using Infrastructure.Extensions;
using Infrastructure.ORM.Persistence;

namespace Integration.Concepts.Import.ArticleImporter
{
    public class ArticleLevelCache
    {
        private readonly IItemCache cache;
        private readonly IArticleLevelService service;
        private readonly IDbItemPersister<ArticleLevel> persister;
        private IList<ArticleLevel> levels;
        /// <summary>
        /// Stays null until Load runs. IsArticleLevelContainsArticles and OnArticleCreated depend
        /// on Load having been called.
        /// </summary>
        private HashSet<int> levelsWithArticles;

        public ArticleLevelCache(IItemCache cache, IArticleLevelService service, IDbItemPersister<ArticleLevel> persister)
        {
            this.cache = cache;
            this.service = service;
            this.persister = persister;
            levels = new List<ArticleLevel>();
        }

        /// <summary>
        /// Only the level list and the item cache are reset. The set of levels with articles stays
        /// as it is until the next Load.
        /// </summary>
        public void Clear()
        {
            cache.ClearCache<ArticleLevel>();
            levels.Clear();
        }

        public ArticleLevel CreateLevel(string number, string name, ArticleLevel parentLevel)
        {
            // With no number given, the number becomes the largest numeric sibling number plus
            // one. Siblings "1", "3" and "A" parse to 1, 3 and 0, so the new level gets "4". With
            // no siblings it gets "1".
            if (number.IsNullOrEmpty())
            {
                var levelsWithMatchingParent = levels
                    .Where(l => l.ParentId == parentLevel?.Id)
                    .AsList();
                if (levelsWithMatchingParent.Any())
                {
                    number = (levelsWithMatchingParent.Select(c =>
                        int.TryParse(c.Number, out var numberInt)
                            ? numberInt
                            : 0).Max() + 1).ToString();
                }
                else
                {
                    number = "1";
                }
            }

            var newLevel = new ArticleLevel
            {
                Number = number,
                Name = name,
                Parent = parentLevel
            };

            // Only a level that was saved successfully is added to the local list. When the save
            // fails, the caller gets null.
            var wasSavedSuccessfully = persister.Save(newLevel);
            if (!wasSavedSuccessfully)
            {
                return null;
            }

            levels.Add(newLevel);
            return newLevel;
        }

        public ArticleLevel FindLevel(NumberAndNamePair numberAndName, ArticleLevel parentLevel)
        {
            // The number takes priority: when one is given, the name is ignored even if no number
            // matches. When both are empty, null is returned.
            var possibilities = levels.Where(l => l.ParentId == parentLevel?.Id);
            if (!numberAndName.Number.IsNullOrEmpty())
            {
                return possibilities.FirstOrDefault(x => StringExtensions.TechnicalEquals(x.Number, numberAndName.Number));
            }
            if (!numberAndName.Name.IsNullOrEmpty())
            {
                return possibilities.FirstOrDefault(x => StringExtensions.TechnicalEquals(x.Name, numberAndName.Name));
            }
            return null;
        }

        public bool IsArticleLevelContainsArticles(int articleLevelId)
        {
            return levelsWithArticles.Contains(articleLevelId);
        }

        public void Load()
        {
            levels = cache.Items<ArticleLevel>().CopyList();
            levelsWithArticles = service.GetArticleLevelsWithArticles();
        }

        /// <summary>
        /// Called for each created article, so a level that gets its first article blocks new child
        /// levels under it.
        /// </summary>
        public void OnArticleCreated(Article article)
        {
            if (!levelsWithArticles.Contains(article.ArticleLevelId))
            {
                levelsWithArticles.Add(article.ArticleLevelId);
            }
        }
    }
}
