using Frontend.WPF.PropertyChanged;
using Infrastructure.ORM;

namespace Frontend.Controls.WPF.ParametricItemList
{
    /// <summary>
    /// A row of a parametric item list: the item it shows.
    /// </summary>
    public class ParametricItemListItemViewModel<TItem> : PropertyChangedImpl where TItem : DbParametricItem
    {
        public ParametricItemListItemViewModel(TItem item)
        {
            Item = item;
        }

        public TItem Item { get; }
    }
}
