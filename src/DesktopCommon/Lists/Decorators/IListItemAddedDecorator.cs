using Infrastructure.ORM;

namespace Desktop.Common.Lists.Decorators
{
    /// <summary>Decides whether an item added elsewhere joins a list pane (and adds it).</summary>
    public interface IListItemAddedDecorator<TItem, TViewModel>
        where TItem : DbParametricItem, new()
        where TViewModel : Frontend.Controls.WPF.ParametricItemList.ParametricItemListItemViewModel<TItem>
    {
        void ItemAdded(ListViewModelBase<TItem, TViewModel> listVm, TItem item);
    }
}
