/*
 * Base node view model for a lazily loaded tree. Each node holds its parent and an observable
 * child list, tracks expanded, selected, right-clicked and diagram-usage flags, and raises change
 * notifications for them. A node created for lazy loading starts with the shared DummyChild
 * placeholder so the tree shows an expander, and the first IsExpanded assignment replaces it with
 * the children from the overridable LoadChildren. Marking a node as used in the current diagram
 * disables its subtree and its chain of room and room-level ancestors, and
 * ResetPropertiesOnContextChange clears these flags across a subtree.
 */
using Frontend.Controls.WPF.ContextMenu;
using Frontend.Infrastructure.Commands;
using Languages;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    /// <summary>
    /// Base ViewModel for each item in the TreeView, 
    /// you can use implement specific behavior in respective items.
    /// </summary>
    public class TreeViewItemViewModel : INotifyPropertyChanged
    {
        protected readonly TreeViewViewModel _treeViewVM;

        protected readonly TreeViewItemViewModel _parent;

        protected readonly ObservableCollection<TreeViewItemViewModel> _children;

        protected bool _isContextItem;

        protected bool _isExpanded;

        protected bool _isSelected;

        /// <summary>
        /// Starts true, and becomes false for a subtree and its room-type ancestors while a node is
        /// marked as used in the current diagram.
        /// </summary>
        protected bool _isCanBeUsedInCurrentDiagram;

        protected bool _isUsedInCurrentDiagram;

        protected TreeViewItemViewModel(TreeViewViewModel treeViewVM, TreeViewItemViewModel parent, bool lazyLoadChildren)
        {
            _treeViewVM = treeViewVM;
            _parent = parent;

            _children = new ObservableCollection<TreeViewItemViewModel>();

            _isCanBeUsedInCurrentDiagram = true;

            if (lazyLoadChildren)
            {
                // The placeholder stands in for children not loaded yet; HasDummyChild and the
                // IsExpanded setter recognise it by reference.
                _children.Add(DummyChild);
            }
        }

        //This is used to create the DummyChild instance.
        private TreeViewItemViewModel()
        {
        }

        public ObservableCollection<TreeViewItemViewModel> Children
        {
            get { return _children; }
        }

        public ObservableCollection<ContextMenuItemViewModel> ContextMenuItems
        {
            get
            {
                // A new list is built on each read, and subclasses add their entries through
                // CreateContextMenuItems.
                ObservableCollection<ContextMenuItemViewModel> contextMenuItems =
                    new ObservableCollection<ContextMenuItemViewModel>();

                CreateContextMenuItems(contextMenuItems);

                return contextMenuItems;
            }
        }

        public virtual object DataObject
        {
            get { return null; }
        }

        public bool HasDummyChild
        {
            get
            {
                // This compares against the single shared placeholder. A node that holds the
                // placeholder plus other children does not count.
                return Children.Count == 1 && Children[0] == DummyChild;
            }
        }

        public bool IsCanBeUsedInCurrentDiagram
        {
            get { return _isCanBeUsedInCurrentDiagram; }
            private set
            {
                if (_isCanBeUsedInCurrentDiagram == value)
                {
                    return;
                }
                _isCanBeUsedInCurrentDiagram = value;
                OnPropertyChanged("IsCanBeUsedInCurrentDiagram");
            }
        }

        /// <summary>
        /// This property gets/sets whether the associated object is being 
        /// right-clicked or not in this UI.
        /// </summary>
        public bool IsContextItem
        {
            get { return _isContextItem; }
            set {
                if (_isContextItem == value)
                {
                    return;
                }
                _isContextItem = value;
                OnPropertyChanged("IsContextItem");
            }
        }

        /// <summary>
        /// This property gets/sets whether the TreeViewItem associated 
        /// with this object is expanded or collapsed.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }

                // Expanding a TreeViewItem means all its ancestors show 
                // also expand themselves so you can see the expanded 
                // item in the UI.
                if(_isExpanded && _parent != null)
                {
                    // Setting the parent's IsExpanded runs this same setter on the parent, so the
                    // expansion climbs to the root one level at a time.
                    _parent.IsExpanded = true;
                }

                // Used to lazy-load the child items, if this is the first time expanded.
                if(HasDummyChild)
                {
                    // This check runs on any assignment, whether the value is false, true or
                    // unchanged, so the first write of either value removes the placeholder and
                    // loads the real children.
                    Children.Remove(DummyChild);
                    LoadChildren();
                }
            }
        }

        /// <summary>
        /// This property gets/sets whether the TreeViewItem associated 
        /// with this object is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsUsedInCurrentDiagram
        {
            get { return _isUsedInCurrentDiagram; }
            set
            {
                if (_isUsedInCurrentDiagram == value)
                {
                    return;
                }
                _isUsedInCurrentDiagram = value;
                OnPropertyChanged("IsUsedInCurrentDiagram");
                // Passes the inverse value: marking a node as used makes its subtree and its
                // room-type ancestors unusable, and clearing the mark makes them usable again.
                HandleUsedInCurrentDiagramChanged(!_isUsedInCurrentDiagram);
            }
        }

        public virtual string Label
        {
            get { return ""; }
        }

        public TreeViewItemViewModel Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// This property tells whether this item contains children
        /// </summary>
        public bool ContainsChildren()
        {
            // The null check covers DummyChild, whose private constructor leaves _children unset,
            // so the recursive walks can pass through it.
            return _children != null && _children.Count > 0;
        }

        /// <summary>
        /// This method deselects all items in this TreeViewItem subtree.
        /// </summary>
        public void DeselectItemsInSubTree()
        {
            IsSelected = false;
            if (ContainsChildren())
            {
                foreach (TreeViewItemViewModel child in _children)
                {
                    child.DeselectItemsInSubTree();
                }
            }
        }

        public void ExpandAllAncestors()
        {
            // Only the parent is set here; its IsExpanded setter carries the expansion further up.
            if (_parent != null)
            {
                _parent.IsExpanded = true;
            }
        }

        public void ResetPropertiesOnContextChange()
        {
            // Writes the fields directly rather than through the setters, so no
            // HandleUsedInCurrentDiagramChanged walk runs. Each flag raises a notification only
            // when it actually changes.
            if (!_isCanBeUsedInCurrentDiagram)
            {
                _isCanBeUsedInCurrentDiagram = true;
                OnPropertyChanged("IsCanBeUsedInCurrentDiagram");
            }
            if (_isContextItem)
            {
                _isContextItem = false;
                OnPropertyChanged("IsContextItem");
            }
            if (_isUsedInCurrentDiagram)
            {
                _isUsedInCurrentDiagram = false;
                OnPropertyChanged("IsUsedInCurrentDiagram");
            }
            if (ContainsChildren())
            {
                foreach(TreeViewItemViewModel child in _children)
                {
                    child.ResetPropertiesOnContextChange();
                }
            }
        }

        protected void ChangeIsExpandedRecursive(bool expanded)
        {
            // Setting IsExpanded first triggers lazy loading, so the loop then walks the real
            // children. The setter also loads on a write of false, so collapsing a subtree loads
            // any level that was not loaded yet.
            IsExpanded = expanded;
            if (ContainsChildren())
            {
                foreach (TreeViewItemViewModel child in _children)
                {
                    child.ChangeIsExpandedRecursive(expanded);
                }
            }
        }

        protected virtual void CreateContextMenuItems(ObservableCollection<ContextMenuItemViewModel> menuItems)
        {
            // Each call builds new commands bound to this node, which expand or collapse the node
            // together with its whole subtree.
            DelegateCommand expandSubTreeCommand =
                new DelegateCommand(ExpandAllChildren);

            ContextMenuItemViewModel menuItem = new ContextMenuItemViewModel
                (Language.GetLang("LANG_EXPAND_SUBTREE"),
                expandSubTreeCommand);

            menuItems.Add(menuItem);

            DelegateCommand collapseSubTreeCommand =
                new DelegateCommand(CollapseAllChildren);

            menuItem = new ContextMenuItemViewModel
                (Language.GetLang("LANG_COLLAPSE_SUBTREE"),
                collapseSubTreeCommand);

            menuItems.Add(menuItem);
        }

        protected virtual void LoadChildren()
        {
            // Base method is left blank.
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void SetCanBeUsedInCurrentDiagramForSubTree(bool canBeUsed)
        {
            IsCanBeUsedInCurrentDiagram = canBeUsed;
            // Stops at leaves, and like the other walks it only reaches children that are already
            // in the list.
            if (_children == null || _children.Count == 0)
                return;
            foreach(TreeViewItemViewModel child in _children)
            {
                child.SetCanBeUsedInCurrentDiagramForSubTree(canBeUsed);
            }
        }

        private void CollapseAllChildren(object param)
        {
            ChangeIsExpandedRecursive(false);
        }

        private void ExpandAllChildren(object param)
        {
            ChangeIsExpandedRecursive(true);
        }

        private void HandleUsedInCurrentDiagramChanged(bool canBeUsed)
        {
            SetCanBeUsedInCurrentDiagramForSubTree(canBeUsed);
            // The walk climbs only while the ancestor is a RoomItemViewModel or a
            // RoomLevelItemViewModel. For a chain of node, room-level item, room item and then
            // some other item, the two room-type ancestors change and the walk stops. The private
            // setter can be reached because this code is in the same class.
            TreeViewItemViewModel parent = _parent;
            while (parent != null 
                && (parent is RoomItemViewModel || parent is RoomLevelItemViewModel))
            {
                parent.IsCanBeUsedInCurrentDiagram = canBeUsed;
                parent = parent._parent;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        //Gets used when lazy-loading child items
        protected static readonly TreeViewItemViewModel DummyChild = new TreeViewItemViewModel();
    }
}
