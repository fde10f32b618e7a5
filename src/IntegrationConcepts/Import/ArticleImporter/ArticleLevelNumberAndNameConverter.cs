/*
 * Turns the article level number and name columns of one import row into an ArticleLevel, finding
 * existing levels or creating new ones down the hierarchy. For each row, ClearItemAttributeValues
 * resets the pairs and SetItemAttributeValue fills them by position. ProcessItemAttributeValues
 * then resolves the deepest filled position and assigns it to the article. currentLevels keeps the
 * path resolved for earlier rows, so a blank position reuses the level already held at that depth.
 * Any failure clears that path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Extensions;
using Integration.Concepts.Import.Errors;
using Languages;

namespace Integration.Concepts.Import.ArticleImporter
{
    internal class ArticleLevelNumberAndNameConverter
    {
        private readonly IList<ArticleGroupName> articleGroupNames;
        private readonly ArticleLevelCache cache;
        /// <summary>
        /// Indexed by position minus one, one pair per configured article group name.
        /// </summary>
        private readonly NumberAndNamePair[] numberAndNamePairs;
        /// <summary>
        /// Parallel to numberAndNamePairs: the level currently held at each depth, carried over
        /// from row to row.
        /// </summary>
        private readonly ArticleLevel[] currentLevels;

        public ArticleLevelNumberAndNameConverter(IList<ArticleGroupName> articleGroupNames, ArticleLevelCache cache)
        {
            this.articleGroupNames = articleGroupNames;
            this.cache = cache;
            // Both arrays are sized by the group count, and CreatePairs places each pair at
            // Position minus one. Positions must therefore run from 1 to Count, or a slot stays
            // null or the index is out of range.
            numberAndNamePairs = new NumberAndNamePair[this.articleGroupNames.Count];
            currentLevels = new ArticleLevel[this.articleGroupNames.Count];
            CreatePairs();
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Only numbers and names are reset. currentLevels is kept so that the next row can inherit
        /// the path.
        /// </summary>
        public void ClearItemAttributeValues()
        {
            foreach (var pair in numberAndNamePairs)
            {
                pair.Clear();
            }
        }

        public void SetItemAttributeValue(ImportConfigurationElement configurationElement, object value, IImportDataContext context, ImportLogger logger)
        {
            string positionString = null;
            try
            {
                // Any attribute without the number prefix is treated as a name. For example,
                // "article_level_number_3" gives "3" and sets numberAndNamePairs[2].Number. A null
                // value is stored as an empty string, and other values are trimmed.
                if (configurationElement.ImportAttribute.StringId.StartsWith("article_level_number_", StringComparison.OrdinalIgnoreCase))
                {
                    positionString = configurationElement.ImportAttribute.StringId.Substring("article_level_number_".Length);
                    var position = Convert.ToInt32(positionString);
                    numberAndNamePairs[position - 1].Number = value?.ToString().Trim() ?? string.Empty;
                }
                else
                {
                    positionString = configurationElement.ImportAttribute.StringId.Substring("article_level_name_".Length);
                    var position = Convert.ToInt32(positionString);
                    numberAndNamePairs[position - 1].Name = value?.ToString().Trim() ?? string.Empty;
                }
            }
            catch (Exception)
            {
                logger.LogError(new ValueValidationError(positionString, "could not be converted into a position"), context);
            }
        }

        public bool ProcessItemAttributeValues(Article onArticle, IImportDataContext context, ImportLogger logger)
        {
            var articleLevel = FindOrCreateArticleLevel(context, logger);
            if (articleLevel == null)
            {
                // Clearing the remembered path stops a later row from building on levels that
                // belonged to the failed row.
                ClearCurrentLevels();
                return false;
            }
            onArticle.Level = articleLevel;
            return true;
        }

        private ArticleLevel FindOrCreateArticleLevel(IImportDataContext context, ImportLogger logger)
        {
            // Position of the deepest pair with a number or a name, or 0 when the row has neither
            // at any depth.
            var lastPosition = FindLeafPairPosition();
            // A fully blank row reuses the deepest level held from earlier rows. When there is
            // none, the error names the first group.
            if (lastPosition == 0)
            {
                var level = currentLevels.LastOrDefault(x => x != null);
                if (level == null)
                {
                    var pair = numberAndNamePairs[0];
                    logger.LogError(new ValidationError(Language.GetLang("LANG_COULD_NOT_FIND_PREVIOUS_ARTICLE_LEVEL", pair.GroupName)), context);
                }
                return level;
            }

            // The array order equals position order, so levels are resolved top-down. The walk
            // stops at lastPosition, and deeper blank pairs are never visited.
            foreach (var pair in numberAndNamePairs)
            {
                ArticleLevel level;
                if (pair.Position == 1)
                {
                    level = FindOrCreateLevel(pair, null, context, logger);
                    if (level == null)
                    {
                        return null;
                    }
                }
                else
                {
                    var prevPair = numberAndNamePairs.Single(x => x.Position == pair.Position - 1);
                    // The previous position was handled in the prior iteration, which either set
                    // this entry or left an inherited level there.
                    var prevLevel = GetCurrentLevel(prevPair.Position);
                    if (prevLevel == null)
                    {
                        logger.LogError(new ValidationError(Language.GetLang("LANG_COULD_NOT_FIND_PREVIOUS_ARTICLE_LEVEL", pair.GroupName)), context);
                        return null;
                    }
                    level = FindOrCreateLevel(pair, prevLevel, context, logger);
                    if (level == null)
                    {
                        return null;
                    }
                }
                if (pair.Position == lastPosition)
                {
                    return level;
                }
            }
            return null;
        }

        private ArticleLevel FindOrCreateLevel(NumberAndNamePair pair, ArticleLevel parentLevel, IImportDataContext context, ImportLogger logger)
        {
            // A blank pair above the leaf reuses the level held at its depth. For example, after a
            // row with levels "1" and "2", a row with "", "" and "X" places X under that level
            // "2".
            if (pair.Number.IsNullOrEmpty() && pair.Name.IsNullOrEmpty())
            {
                var currentLevel = GetCurrentLevel(pair.Position);
                if (currentLevel != null)
                {
                    return currentLevel;
                }
                var message = Language.GetLang("LANG_COULD_NOT_FIND_PREVIOUS_ARTICLE_LEVEL", pair.GroupName);
                logger.LogError(new ValidationError(message), context);
                return null;
            }
            var level = cache.FindLevel(pair, parentLevel);
            if (level != null)
            {
                SetCurrentLevel(level, pair.Position);
                return level;
            }
            // No new level is created beneath a parent that already has articles. Finding an
            // existing child is still allowed.
            if (parentLevel != null && cache.IsArticleLevelContainsArticles(parentLevel.Id))
            {
                var firstPart = Language.GetLang("LANG_FAILED_TO_CREATE_ARTICLE_LEVEL_BELOW_LEVEL", pair.Number, pair.Name, parentLevel.NumberAndName);
                var secondPart = Language.GetLang("LANG_ARTICEL_LEVEL_HAS_ARTICLE");
                logger.LogError(new ValidationError($"{firstPart}. {secondPart}"), context);
                return null;
            }
            // An empty number here is filled in by CreateLevel with the next sibling number.
            level = cache.CreateLevel(pair.Number, pair.Name, parentLevel);
            if (level != null)
            {
                SetCurrentLevel(level, pair.Position);
                return level;
            }
            var parentNumberAndName = parentLevel?.NumberAndName;
            var message2 = Language.GetLang("LANG_FAILED_TO_CREATE_ARTICLE_LEVEL_BELOW_LEVEL", pair.Number, pair.Name, parentNumberAndName);
            // A null from CreateLevel means the save failed, so this is reported as a saving error
            // rather than a validation error.
            logger.LogError(new SavingFailedError(message2), context);
            return null;
        }

        /// <summary>
        /// The last filled pair wins. For pairs "", "A" and "", the result is 2.
        /// </summary>
        private int FindLeafPairPosition()
        {
            var pairPosition = 0;
            foreach (var pair in numberAndNamePairs)
            {
                if (!pair.Number.IsNullOrEmpty() || !pair.Name.IsNullOrEmpty())
                {
                    pairPosition = pair.Position;
                }
            }
            return pairPosition;
        }

        private void ClearCurrentLevels()
        {
            for (int i = 0; i < currentLevels.Length; i++)
            {
                currentLevels[i] = null;
            }
        }

        private ArticleLevel GetCurrentLevel(int position)
        {
            return currentLevels[position - 1];
        }

        /// <summary>
        /// Setting the same level id again keeps the deeper entries. A different level clears every
        /// deeper entry, since those belonged to the old parent. Setting position 2 in [L1, L2, L3]
        /// therefore leaves [L1, new, null].
        /// </summary>
        private void SetCurrentLevel(ArticleLevel level, int position)
        {
            var oldLevel = currentLevels[position - 1];
            if (oldLevel != null && oldLevel.Id == level.Id)
            {
                return;
            }
            currentLevels[position - 1] = level;
            for (var i = position; i < currentLevels.Length; i++)
            {
                currentLevels[i] = null;
            }
        }

        private void CreatePairs()
        {
            foreach (var articleGroupName in articleGroupNames)
            {
                numberAndNamePairs[articleGroupName.Position - 1] = new NumberAndNamePair(articleGroupName);
            }
        }
    }
}
