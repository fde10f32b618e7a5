/*
 * Fixes the row view model of a parametric item list to the standard item view model, so
 * subclasses supply only the item type.
 */
using Desktop.Common.MainViews;
using Desktop.Common.PaneTitles;
using Domain;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.Lists;
using Frontend.Controls.WPF.ParametricItemList;
using Frontend.Infrastructure.Events;
using Frontend.Infrastructure.Notification;
using Infrastructure.ORM;

namespace Desktop.Common.Lists
{
    /// <summary>
    /// Every constructor argument is passed to the two-parameter base unchanged; this class adds no
    /// behaviour of its own.
    /// </summary>
    public abstract class ListViewModelBase<TItem> : ListViewModelBase<TItem, ParametricItemListItemViewModel<TItem>>
        where TItem : DbParametricItem, new()
    {
        protected ListViewModelBase(
            Mediator scope,
            ParametricItemListConfiguration configuration,
            IProject project,
            IPerspectiveModule module,
            IColumnBuilder<TItem> columnBuilder,
            ITitleGenerationRules titleGenerationRules,
            IParametricItemViewModelFactory<TItem, ParametricItemListItemViewModel<TItem>> viewModelFactory)
            : base(
                scope,
                configuration,
                project,
                module,
                columnBuilder,
                titleGenerationRules,
                viewModelFactory)
        {
        }
    }
}
