/*
 * Tree item view model that wraps one parametric item under a fixed label, with DataObject
 * returning the wrapped item. Id is not stored: each read calls the supplied getId delegate on the
 * item.
 */
using System;
using Frontend.Controls.WPF.TreeView;
using Infrastructure.ORM;

namespace Torvoza.Galtenix.ViewModel;

public class DbLevelItemViewModel<TLevelItem> : TreeViewItemViewModel, IDbLevelItemViewModel where TLevelItem : IParametricItem, new()
{
    private readonly TLevelItem levelItem;
    private readonly Func<TLevelItem, int> getId;

    public DbLevelItemViewModel(TLevelItem level, string label, Func<TLevelItem, int> getId)
    {
        levelItem = level;
        Label = label;
        this.getId = getId;
    }
    
    public override object DataObject => levelItem;

    public int Id => getId.Invoke(levelItem);
    public override string Label { get; }
}
