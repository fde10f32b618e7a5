using System.Collections.ObjectModel;
using Frontend.WPF.PropertyChanged;

namespace Frontend.Controls.WPF.TreeView
{
    /// <summary>
    /// Base view model of an item in a tree view: a label, the wrapped data object, its children and
    /// its expanded/selected state. Items are joined with AddChild, which sets the child's Parent.
    /// </summary>
    public class TreeViewItemViewModel : PropertyChangedImpl
    {
        private bool isExpanded;
        private bool isSelected;

        public ObservableCollection<TreeViewItemViewModel> Children { get; } = new ObservableCollection<TreeViewItemViewModel>();

        public TreeViewItemViewModel Parent { get; private set; }

        public virtual object DataObject => null;

        public virtual string Label => string.Empty;

        public bool HasChildren => Children.Count > 0;

        /// <summary>
        /// Expanding an item expands its ancestors too, so the item can be seen.
        /// </summary>
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                SetProperty(ref isExpanded, value);
                if (isExpanded && Parent != null)
                {
                    Parent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public void AddChild(TreeViewItemViewModel child)
        {
            child.Parent = this;
            Children.Add(child);
            Notify(nameof(HasChildren));
        }
    }
}
