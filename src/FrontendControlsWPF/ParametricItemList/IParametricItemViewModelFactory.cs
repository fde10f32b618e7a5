using Infrastructure.ORM;

namespace Frontend.Controls.WPF.ParametricItemList
{
    /// <summary>
    /// Makes the row view model of an item of a parametric item list.
    /// </summary>
    public interface IParametricItemViewModelFactory<in TItem, out TViewModel>
        where TItem : DbParametricItem
    {
        TViewModel Create(TItem item);
    }
}
