using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Frontend.WPF.ViewModel;
using Infrastructure.Types;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// A tree of items (Source) in its view. The items the boldWhen function picks (by their object)
    /// are shown bold; SelectionChanged tells the objects of the selected items when the selection
    /// changes.
    /// </summary>
    public class TreeViewWidgetViewModel : ViewModelBase<TreeViewWidgetView>
    {
        private readonly Func<object, bool> boldWhen;
        private IList<ITreeItemViewModel> source = new List<ITreeItemViewModel>();

        public TreeViewWidgetViewModel(TreeViewWidgetView view, IList<ITreeItemViewModel> source, UseVirtualization useVirtualization, bool isMultiSelect, Func<object, bool> boldWhen)
            : base(view)
        {
            this.boldWhen = boldWhen;
            IsMultiSelect = isMultiSelect;
            view?.SetVirtualization(useVirtualization == UseVirtualization.Yes);
            Source = source;
        }

        public event Action<IEnumerable<object>> SelectionChanged;

        public bool IsMultiSelect { get; }

        public IList<ITreeItemViewModel> Source
        {
            get => source;
            set
            {
                foreach (var item in AllItems(source))
                    item.PropertyChanged -= OnItemPropertyChanged;

                source = value ?? new List<ITreeItemViewModel>();
                foreach (var item in AllItems(source))
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                    if (boldWhen != null)
                        item.IsBold = boldWhen(item.DataObject);
                }

                Notify();
            }
        }

        /// <summary>The objects of the selected items.</summary>
        public IEnumerable<object> SelectedItems => AllItems(source).Where(i => i.IsSelected).Select(i => i.DataObject).ToList();

        private static IEnumerable<ITreeItemViewModel> AllItems(IEnumerable<ITreeItemViewModel> items)
        {
            return items.SelectMany(i => new[] { i }.Concat(AllItems(i.Children)));
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITreeItemViewModel.IsSelected))
                SelectionChanged?.Invoke(SelectedItems);
        }
    }
}
