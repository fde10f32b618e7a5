using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Frontend.WPF.PropertyChanged;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// A tree item over an object: the label and the search come from the functions given with
    /// WithLabel/SearchBy (without a label function the object's ToString is shown).
    /// </summary>
    public class BaseTreeItemViewModel<T> : PropertyChangedImpl, ITreeItemViewModel<T>
    {
        private Func<T, string> label;
        private Func<T, string, bool?> search;
        private bool isExpanded;
        private bool isSelected;
        private bool isBold;

        public BaseTreeItemViewModel(T item, BaseTreeViewItemView view, bool isExpanded)
        {
            Item = item;
            View = view;
            this.isExpanded = isExpanded;
        }

        public T Item { get; }

        public BaseTreeViewItemView View { get; }

        public object DataObject => Item;

        public string Label => label != null ? label(Item) : Item?.ToString();

        public IList<ITreeItemViewModel> Children { get; } = new ObservableCollection<ITreeItemViewModel>();

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public bool IsBold
        {
            get => isBold;
            set
            {
                if (SetProperty(ref isBold, value))
                    Notify(nameof(FontWeight));
            }
        }

        public FontWeight FontWeight => isBold ? FontWeights.Bold : FontWeights.Normal;

        public void SetLabel(Func<T, string> labelFunc)
        {
            label = labelFunc;
            Notify(nameof(Label));
        }

        public void SetSearch(Func<T, string, bool?> searchFunc)
        {
            search = searchFunc;
        }

        public bool? Matches(string searchTerm) => search?.Invoke(Item, searchTerm);
    }
}
