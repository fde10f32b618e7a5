/*
 * Presents an article's sub-article categories as editable properties and controls how those edits
 * are saved. GetSubCategoryDefinitions builds one command attribute per category listed in the
 * mapper settings. When a category has an article level, the attribute also gets a drop-down of
 * articles. Each attribute's value setter is rerouted to setSubAsProperty. Save asks the user to
 * confirm when the article already has occurrences and there are updated properties, then hands
 * the save to setSubAsProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Articles.Commands;
using Desktop.Common.Commands;
using Domain;
using Languages;
using Domain.Services;
using Frontend.Controls.WPF.Property;
using Frontend.WPF.Services;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Filter;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Articles
{
    public class SubsAsProperties
    {
        private readonly DbParametricItemDisplayablePropertiesProvider<Article> provider;
        private readonly ICommandFactory commandFactory;
        private readonly IMessageBoxService messageBoxService;
        private readonly IDbItemBuilder<Article> dbItemMapperBuilder;
        private readonly IDbItemBuilder<Occurrence> occurrenceMapperBuilder;
        private readonly ISetSubAsProperty setSubAsProperty;

        /// <summary>
        /// Filled by the first successful GetSubCategoryDefinitions call; every later call returns
        /// this same list, whichever mapper it is given.
        /// </summary>
        private List<KeyValuePair<SubArticleCategory, AttributeDefinition>> subArticleCategoryDefs;

        public SubsAsProperties(DbParametricItemDisplayablePropertiesProvider<Article> provider,
            ISetSubAsProperty setSubAsProperty, ICommandFactory commandFactory, IMessageBoxService messageBoxService, 
            IDbItemBuilder<Article> dbItemMapperBuilder, IDbItemBuilder<Occurrence> occurrenceMapperBuilder)
        {
            this.occurrenceMapperBuilder = occurrenceMapperBuilder;
            this.setSubAsProperty = setSubAsProperty;
            this.provider = provider;
            this.commandFactory = commandFactory;
            this.messageBoxService = messageBoxService;
            this.dbItemMapperBuilder = dbItemMapperBuilder;
        }

        public bool Save(Article article)
        {
            // Counts the occurrences whose Article field equals this article's id.
            var count = occurrenceMapperBuilder.GetCount(DbFilter.For<Occurrence>(fb => 
                fb.Where(o => o.Article).IsEqualTo(article.Id)));

            var mustCancel = false;

            // The prompt appears only when both conditions hold, e.g. 3 occurrences plus pending
            // property updates; with 0 occurrences or no updates it saves without asking.
            if (count > 0 && setSubAsProperty.HasUpdatedProperties())
                mustCancel = messageBoxService.OkCancel(Language.GetLang("LANG_OCCURRENCE_CHANGE_WILL_HAPPEN"), 
                    Language.GetLang("LANG_OCCURRENCE_CHANGE_WILL_HAPPEN_TITLE")) == System.Windows.MessageBoxResult.Cancel;

            // On Cancel nothing is saved and false tells the caller the save was abandoned.
            if (mustCancel)
            {
                return false;
            }

            setSubAsProperty.Save(article);
            
            return true;
        }

        public IEnumerable<KeyValuePair<SubArticleCategory, AttributeDefinition>> GetSubCategoryDefinitions(IItemPropertyMapper<Article> baseMapper)
        {
            // Only an ArticlePropertyMapper is accepted; a null or any other mapper type fails the
            // cast and throws below.
            var articleMapper = baseMapper as ArticlePropertyMapper;

            if (articleMapper == null)
            {
                throw new ArgumentException("baseMapper");
            }

            // Placed after the type check, so an invalid mapper throws even when the list is
            // already cached.
            if (subArticleCategoryDefs != null) return subArticleCategoryDefs;

            subArticleCategoryDefs = new List<KeyValuePair<SubArticleCategory, AttributeDefinition>>();

            foreach (var subCategoryType in articleMapper.Settings.SubArticleCategories)
            {
                AttributeDefinition attributeDefinition;

                // Categories without an article level get a plain command attribute labelled by
                // article Label; those with a level also get a drop-down.
                if (subCategoryType.ArticleLevel == null)
                {
                    attributeDefinition =
                        provider.DisplayablePropertyBuilder.GetCommandAttribute(subCategoryType, articleMapper,
                            subCategoryType.Name, Language.GetLang("LANG_SUB_ARTICLE_AS_PROPERTY_GROUP_NAME"),
                            commandFactory.Create<SetSubArticleCommand>(), article => article.Label);
                }
                else
                {
                    // The options lambda ignores its argument and loads the articles of this
                    // category's level.
                    attributeDefinition =
                        provider.DisplayablePropertyBuilder.GetCommandAttributeWithDropDown(
                            subCategoryType, articleMapper,
                            subCategoryType.Name,
                            Language.GetLang("LANG_SUB_ARTICLE_AS_PROPERTY_GROUP_NAME"),
                            commandFactory.Create<SetSubArticleCommand>(),
                            article => article.Label, articles =>
                            GetArticleInGroup(subCategoryType.ArticleLevel), true);
                }

                // Copied into a local so the setter closure below keeps this iteration's category.
                var type = subCategoryType;

                // Values set on the attribute go to setSubAsProperty together with the category,
                // not through the provider's default setter.
                provider.OverrideSetValue(attributeDefinition, (definition, article, value) =>
                        setSubAsProperty.SetValue(definition, article, type, value));

                subArticleCategoryDefs.Add(new KeyValuePair<SubArticleCategory, AttributeDefinition>(subCategoryType, attributeDefinition));
            }
            return subArticleCategoryDefs;
        }

        private IList<Article> GetArticleInGroup(ArticleLevel level = null)
        {
            var attributeDefinitions = dbItemMapperBuilder.GetDefaultAttributeDefinitions();
            // With a level, only articles of that level that can be added to a room match; without
            // one, the filter is null.
            var filter = level != null ? 
                ArticleFilters.ArticlesForArticleLevelFilter(new[] { level }).And(ArticleFilters.ArticleCanAddToRoomFilter) : null;

            // Results are sorted by the article_func_no column.
            var orderBy = new OrderByCollection { new OrderByDescription("article_func_no") };

            return dbItemMapperBuilder.GetItems(attributeDefinitions, filter, orderByCollection: orderBy);
        }

    }
}
