using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.PropertyChanged;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// The view model of the lazy tree: its root items, the selected item and the search bar
    /// (<see cref="SearchNavigateView"/>). "Next" finds the items matching the search string
    /// through the configuration, also those under items not yet expanded, and steps through them:
    /// each is reached by expanding its ancestors and is then selected; after the last comes the
    /// first again.
    /// </summary>
    public class LazyTreeViewViewModel<TConfig> : PropertyChangedImpl
        where TConfig : ILazyTreeViewConfig
    {
        private ILazyTreeViewItem selectedItem;
        private bool isSearchPanelVisible;
        private string searchString = string.Empty;
        private List<IReadOnlyList<object>> matches;
        private int matchIndex;

        public LazyTreeViewViewModel(TConfig config)
        {
            Config = config;
            NextItemCommand = new DelegateCommand(NextItem);
            OpenSearchPanelCommand = new DelegateCommand(() => IsSearchPanelVisible = true);
            CloseSearchPanelCommand = new DelegateCommand(() => IsSearchPanelVisible = false);
            Reload();
        }

        public TConfig Config { get; }

        public ObservableCollection<ILazyTreeViewItem> Items { get; } = new ObservableCollection<ILazyTreeViewItem>();

        public ILazyTreeViewItem SelectedItem
        {
            get => selectedItem;
            private set => SetProperty(ref selectedItem, value);
        }

        public bool IsSearchPanelVisible
        {
            get => isSearchPanelVisible;
            set => SetProperty(ref isSearchPanelVisible, value);
        }

        /// <summary>A new search string is searched again at the next "Next".</summary>
        public string SearchString
        {
            get => searchString;
            set
            {
                if (SetProperty(ref searchString, value))
                    matches = null;
            }
        }

        public ICommand NextItemCommand { get; }

        public ICommand OpenSearchPanelCommand { get; }

        public ICommand CloseSearchPanelCommand { get; }

        /// <summary>Reads the root items again; their children are read when they are expanded.</summary>
        public void Reload()
        {
            Items.Clear();
            foreach (var item in Config.GetRootItems())
                Items.Add(new LazyTreeViewItem(Config, item, null, OnItemSelected));
        }

        /// <summary>Expands the ancestors of the item at the end of the path and selects it; null when it is not in the tree.</summary>
        public ILazyTreeViewItem NavigateTo(IReadOnlyList<object> path)
        {
            IEnumerable<ILazyTreeViewItem> level = Items;
            ILazyTreeViewItem found = null;
            foreach (var item in path)
            {
                if (found != null)
                {
                    found.IsExpanded = true;
                    level = found.Children;
                }

                var key = Config.GetKey(item);
                found = level.FirstOrDefault(child => child.Item != null && Equals(Config.GetKey(child.Item), key));
                if (found == null)
                    return null;
            }

            if (found != null)
                found.IsSelected = true;
            return found;
        }

        private void NextItem()
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return;
            if (matches == null)
            {
                matches = Config.FindItemPaths(searchString).ToList();
                matchIndex = -1;
            }

            if (matches.Count == 0)
                return;
            matchIndex = (matchIndex + 1) % matches.Count;
            NavigateTo(matches[matchIndex]);
        }

        private void OnItemSelected(LazyTreeViewItem item)
        {
            if (selectedItem != null && !ReferenceEquals(selectedItem, item))
                selectedItem.IsSelected = false;
            SelectedItem = item;
        }
    }
}
