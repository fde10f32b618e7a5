/*
 * A selectable, labelled node in a tree, whose children are nodes of the same kind.
 */
using System.Collections.ObjectModel;

namespace AddIns.UI.Views
{
    public interface IHaveChildren
    {
        ObservableCollection<IHaveChildren> Children { get; }
        bool Selected { get; set; }
        bool Selectable { get; }
        string Label { get; }
    }
}
