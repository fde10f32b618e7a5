using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// An item of a tree widget: its label, the object it shows, its children and its state.
    /// </summary>
    public interface ITreeItemViewModel : INotifyPropertyChanged
    {
        object DataObject { get; }

        string Label { get; }

        IList<ITreeItemViewModel> Children { get; }

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }

        /// <summary>Shown in bold type.</summary>
        bool IsBold { get; set; }

        /// <summary>Whether the item matches the search term; null when the item is not searched.</summary>
        bool? Matches(string searchTerm);
    }

    /// <summary>
    /// A tree item showing an object of <typeparamref name="T"/>.
    /// </summary>
    public interface ITreeItemViewModel<T> : ITreeItemViewModel
    {
        T Item { get; }

        void SetLabel(Func<T, string> label);

        void SetSearch(Func<T, string, bool?> search);
    }
}
