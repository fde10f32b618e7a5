/*
 * Supplies a combo-box property for the responsibility of parametric items. Its options are the
 * current user's writable responsibilities, plus the items' current responsibility when every
 * selected item shares the same code. Setting a value writes through the mapped definition and
 * then rebuilds the options for that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Desktop.Common.DisplayProperties;
using Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Import.ArticleImporter;
using Languages;

namespace Desktop.Articles.PropertyPane.DisplayProperties
{
    public class ResponsibilityProperty<T> : DisplayableComboBoxAttributeProxy<T, Responsibility>, IOverrideSetValueProperty<T> where T : DbParametricItem, new()
    {
        private readonly IArticleResponsibilityProvider responsibilityProvider;
        private readonly Func<T, Responsibility> responsibilityFunc;

        public ResponsibilityProperty(IItemPropertyMapper<T> mapper, Expression<Func<T, Responsibility>> responsibilityExpression, IArticleResponsibilityProvider responsibilityProvider) : base(mapper.GetProperty(responsibilityExpression))
        {
            // The expression is compiled once here so GetOptionsFor can read each item's
            // responsibility cheaply.
            responsibilityFunc = responsibilityExpression.Compile();
            Label = Language.GetLang("LANG_RESPONSIBILITY");
            this.responsibilityProvider = responsibilityProvider;
        }

        protected override Expression<Func<Responsibility, string>> DisplayMember => resp => resp.CodeAndName;

        public void SetValue(T article, object value)
        {
            article.SetValue(Definition, value);
            // The options are rebuilt after writing, so a newly set responsibility stays in the
            // list even if it is not writable.
            RefreshValueOptions(new[] { article });
        }

        protected override IEnumerable<Responsibility> GetOptionsFor(IEnumerable<T> articles)
        {
            var articlesAsList = articles.AsList();
            var firstArticle = articlesAsList.FirstOrDefault();
            var firstResponsibility = firstArticle != null ? responsibilityFunc(firstArticle) : null;
            // An empty selection also passes, because All is true and the first responsibility is
            // null.
            if (
                articlesAsList.All(
                    i => responsibilityFunc(i)?.Code == firstResponsibility?.Code))
            {
                // The shared responsibility is added even when it is null.
                var responsibilities = responsibilityProvider.GetWritableResponsibilitiesForCurrentUser()
                    .AsList()
                    .AddAndReturnList(firstResponsibility);

                // Deduplicating by code drops the second copy when the current value is already
                // writable.
                return responsibilities
                    .DistinctBy(i => i?.Code)
                    .OrderBy(i => i?.Code)
                    .AsList();
            }
            // With mixed codes, no item's current value is added.
            return responsibilityProvider.GetWritableResponsibilitiesForCurrentUser().AsList();
        }
    }
}
