using System;
using System.Linq;
using Desktop.Common.Search;
using Desktop.Common.TreeGridDefinition;
using Desktop.Common.TreeGridView.Builders;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Infrastructure.Preferences;
using Infrastructure.ORM;
using Infrastructure.ORM.Property.Mapper;

namespace Desktop.Common.SearchLegacy
{
    /// <summary>
    /// The selection dialog of one child: OK (or a double click) with one child selected hands it
    /// to the callback.
    /// </summary>
    public class SearchSingleDialogViewModel<TParent, TChild> : SearchDialogViewModelBase<SearchSingleDialogView, TParent, TChild>
        where TParent : DbParametricItem
        where TChild : DbParametricItem
    {
        private readonly Action<TChild> callback;

        public SearchSingleDialogViewModel(SearchSingleDialogView view, Action<TChild> callback, TreeListSelectionDialogParameters<TParent, TChild> parameters,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory, IUserPreferenceService preferenceService)
            : base(view, parameters, null, columnBuilderFactory, TreeLoadingStrategy.Lazy)
        {
            this.callback = callback;
        }

        protected override bool CanOk() => Selection.Count == 1;

        protected override void Confirm() => callback(Selection.Single());
    }
}
