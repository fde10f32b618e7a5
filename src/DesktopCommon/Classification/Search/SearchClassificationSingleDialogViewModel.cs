using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Search;
using Desktop.Common.SearchLegacy;
using Desktop.Common.TreeGridDefinition;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure.Preferences;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.Classification.Search
{
    /// <summary>
    /// The selection dialog of one classification entry: the tree holds the entries of the
    /// classification types the restriction lets the user see (bold: those in use).
    /// </summary>
    public class SearchClassificationSingleDialogViewModel<TParent, TChild> : SearchSingleDialogViewModel<TParent, TChild>
        where TParent : ClassificationEntry, new()
        where TChild : DbParametricItem
    {
        public SearchClassificationSingleDialogViewModel(SearchSingleDialogView view, Action<TChild> callback, TreeListSelectionDialogParameters<TParent, TChild> parameters,
            Func<IEnumerable<ClassificationType>> classificationTypes, ISqlExecuter sqlExecuter, IItemCache itemCache, IClassificationTreeWidgetBoldManager boldManager,
            IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory, DbFilter entryRestrictionFilter)
            : base(view, callback, WithEntriesOf(parameters, classificationTypes, sqlExecuter, boldManager, entryRestrictionFilter), columnBuilderFactory, propertyMapperFactory, preferenceService)
        {
        }

        /// <summary>
        /// An entry selected in the tree is listed itself too, so it can be chosen without a search.
        /// </summary>
        protected override IEnumerable<TChild> ChildrenShownFor(TParent parent)
        {
            var children = base.ChildrenShownFor(parent);
            return parent is TChild entry ? children.Concat(new[] { entry }) : children;
        }

        private static TreeListSelectionDialogParameters<TParent, TChild> WithEntriesOf(TreeListSelectionDialogParameters<TParent, TChild> parameters,
            Func<IEnumerable<ClassificationType>> classificationTypes, ISqlExecuter sqlExecuter, IClassificationTreeWidgetBoldManager boldManager, DbFilter entryRestrictionFilter)
        {
            parameters.Parents
                .UsingSource(() =>
                {
                    DbFilter typeFilter = null;
                    foreach (var classificationType in classificationTypes())
                        typeFilter = DbFilter.Or(typeFilter, DbFilter.For<ClassificationEntry>(f => f.Where(e => e.ClassificationType).IsEqualTo(classificationType)));
                    return new DbItemBuilder<TParent>(DbItemMapperFactory.Instance.Get<TParent>(), sqlExecuter)
                        .GetItems(DbFilter.And(entryRestrictionFilter, typeFilter ?? DbFilter.NoMatch));
                })
                .BoldWhen(boldManager.IsBold);
            return parameters;
        }
    }
}
