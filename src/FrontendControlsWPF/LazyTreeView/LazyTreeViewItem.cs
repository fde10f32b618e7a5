using System;
using System.Collections.ObjectModel;
using Frontend.WPF.PropertyChanged;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// An item of the lazy tree. An item that may have children holds a placeholder child until it
    /// is first expanded; then its children are read from the tree's configuration.
    /// </summary>
    public sealed class LazyTreeViewItem : PropertyChangedImpl, ILazyTreeViewItem
    {
        private readonly ILazyTreeViewConfig config;
        private readonly Action<LazyTreeViewItem> selected;
        private bool isExpanded;
        private bool isSelected;

        public LazyTreeViewItem(ILazyTreeViewConfig config, object item, LazyTreeViewItem parent, Action<LazyTreeViewItem> selected)
        {
            this.config = config;
            this.selected = selected;
            Item = item;
            Parent = parent;
            if (item != null && config.CanHaveChildren(item))
                Children.Add(new LazyTreeViewItem(config, null, this, selected));
            else
                AreChildrenLoaded = true;
        }

        public object Item { get; }

        public string Label => Item == null ? string.Empty : config.GetLabel(Item);

        public ILazyTreeViewItem Parent { get; }

        public ObservableCollection<ILazyTreeViewItem> Children { get; } = new ObservableCollection<ILazyTreeViewItem>();

        public bool AreChildrenLoaded { get; private set; }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (value)
                    LoadChildren();
                SetProperty(ref isExpanded, value);
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (SetProperty(ref isSelected, value) && value)
                    selected(this);
            }
        }

        private void LoadChildren()
        {
            if (AreChildrenLoaded)
                return;
            AreChildrenLoaded = true;
            Children.Clear();
            foreach (var child in config.GetChildItems(Item))
                Children.Add(new LazyTreeViewItem(config, child, this, selected));
        }
    }
}
