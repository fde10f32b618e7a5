using System;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.ParametricItemList
{
    /// <summary>
    /// Makes each row view model through its constructor that takes the item.
    /// </summary>
    public class ParametricItemViewModelFactory<TItem, TViewModel> : IParametricItemViewModelFactory<TItem, TViewModel>
        where TItem : DbParametricItem
        where TViewModel : ParametricItemListItemViewModel<TItem>
    {
        public TViewModel Create(TItem item)
        {
            return (TViewModel)Activator.CreateInstance(typeof(TViewModel), item);
        }
    }
}
