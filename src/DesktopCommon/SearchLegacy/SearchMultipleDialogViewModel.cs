using System;
using System.Collections.Generic;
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
    /// The selection dialog of any number of children, starting with the default selection: OK
    /// hands the selected children to the callback, when the canOk function (if any) allows them.
    /// </summary>
    public class SearchMultipleDialogViewModel<TParent, TChild> : SearchDialogViewModelBase<SearchMultipleDialogView, TParent, TChild>
        where TParent : DbParametricItem
        where TChild : DbParametricItem
    {
        private readonly Action<IList<TChild>> callback;
        private readonly Func<IList<TChild>, bool> canOkCallback;

        public SearchMultipleDialogViewModel(SearchMultipleDialogView view, Action<IList<TChild>> callback, TreeListSelectionDialogParameters<TParent, TChild> parameters,
            IList<TChild> defaultSelection, IUserPreferenceService preferenceService, IColumnBuilderFactory columnBuilderFactory,
            IItemPropertyMapperFactory propertyMapperFactory, TreeLoadingStrategy loadingStrategy = TreeLoadingStrategy.Lazy)
            : this(view, callback, null, parameters, defaultSelection, preferenceService, columnBuilderFactory, propertyMapperFactory, loadingStrategy)
        {
        }

        public SearchMultipleDialogViewModel(SearchMultipleDialogView view, Action<IList<TChild>> callback, Func<IList<TChild>, bool> canOkCallback,
            TreeListSelectionDialogParameters<TParent, TChild> parameters, IList<TChild> defaultSelection, IUserPreferenceService preferenceService,
            IColumnBuilderFactory columnBuilderFactory, IItemPropertyMapperFactory propertyMapperFactory, TreeLoadingStrategy loadingStrategy = TreeLoadingStrategy.Lazy)
            : base(view, parameters, defaultSelection, columnBuilderFactory, loadingStrategy)
        {
            this.callback = callback;
            this.canOkCallback = canOkCallback;
        }

        protected override bool CanOk() => canOkCallback?.Invoke(Selection) ?? true;

        protected override void Confirm() => callback(Selection);
    }
}
