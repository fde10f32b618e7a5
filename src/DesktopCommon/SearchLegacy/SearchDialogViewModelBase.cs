using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Desktop.Common.Search;
using Desktop.Common.TreeGridDefinition;
using Desktop.Common.TreeGridView.Builders;
using Frontend.Controls.WPF.GridListView.Builders;
using Frontend.Controls.WPF.TreeView;
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.Types;

namespace Desktop.Common.SearchLegacy
{
    /// <summary>
    /// A tree/list selection dialog over its parameters: selecting a parent in the tree lists the
    /// parent's children; a search term lists the children of the search (the children's FilterBy,
    /// else the listed children that match). The selection is kept while the list changes.
    /// </summary>
    public abstract class SearchDialogViewModelBase<TView, TParent, TChild> : ViewModelBase<TView>, ISearchDialogViewModel
        where TView : SearchDialogView
        where TParent : DbParametricItem
        where TChild : DbParametricItem
    {
        private readonly TreeLoadingStrategy loadingStrategy;
        private readonly Dictionary<TParent, List<TChild>> leaves = new Dictionary<TParent, List<TChild>>();
        private readonly List<AttributeDefinition> attributesToLoad;
        private IList<SearchDialogItem<TChild>> items = new List<SearchDialogItem<TChild>>();
        private string searchTerm = string.Empty;
        private TParent selectedParent;

        protected SearchDialogViewModelBase(TView view, TreeListSelectionDialogParameters<TParent, TChild> parameters, IEnumerable<TChild> defaultSelection,
            IColumnBuilderFactory columnBuilderFactory, TreeLoadingStrategy loadingStrategy)
            : base(view)
        {
            Parameters = parameters;
            this.loadingStrategy = loadingStrategy;
            Selection = defaultSelection?.ToList() ?? new List<TChild>();

            var columnBuilder = columnBuilderFactory.Create<TChild>();
            parameters.Children.Columns?.Invoke(columnBuilder);
            attributesToLoad = columnBuilder.GetAttributesForColumnDefinitions(columnBuilder.CreateColumnManager("SearchDialog" + typeof(TChild).Name).ColumnCollection)
                .Cast<AttributeDefinition>().ToList();

            OkCommand = new DelegateCommand(_ => OnOk(), _ => CanOk());
            LoadTree();
            RefreshItems();
        }

        protected TreeListSelectionDialogParameters<TParent, TChild> Parameters { get; }

        /// <summary>The chosen children.</summary>
        protected List<TChild> Selection { get; }

        public TreeViewWidgetViewModel TreeView { get; private set; }

        public Visibility TreeVisibility => Parameters.IsListOnly ? Visibility.Collapsed : Visibility.Visible;

        public IList<SearchDialogItem<TChild>> Items
        {
            get => items;
            private set => SetProperty(ref items, value);
        }

        public string SearchTerm
        {
            get => searchTerm;
            set
            {
                if (SetProperty(ref searchTerm, value ?? string.Empty))
                    RefreshItems();
            }
        }

        public DelegateCommand OkCommand { get; }

        public void OnDoubleClick()
        {
            if (CanOk())
                OnOk();
        }

        protected abstract bool CanOk();

        protected abstract void Confirm();

        private void OnOk()
        {
            DialogResult = true;
            Confirm();
            View.Close();
        }

        private void LoadTree()
        {
            var definition = Parameters.Parents;
            var parents = (definition.Source?.Invoke() ?? Enumerable.Empty<TParent>()).ToList();
            Func<TParent, ITreeItemViewModel<TParent>> factory = p => new BaseTreeItemViewModel<TParent>(p, new BaseTreeViewItemView(), false);
            Func<TParent, string> label = p => definition.Description != null ? definition.Description(p) : p.ToString();
            Func<TParent, string, bool?> search = (p, term) => definition.Search?.Invoke(p, term);

            var roots = definition.Sort(parents.Where(p => definition.IsRootLevel?.Invoke(p) ?? true))
                .ToTreeView(factory).WithLabel(label).SearchBy(search)
                .RecursiveChildren(parent => definition.Sort(parents.Where(c => !ReferenceEquals(c, parent) && (definition.IsChildOf?.Invoke(parent, c) ?? false)))
                    .ToTreeView(factory).WithLabel(label).SearchBy(search));

            var source = new List<ITreeItemViewModel>();
            if (definition.Root != null)
            {
                var root = new BaseTreeItemViewModel<TParent>(null, new BaseTreeViewItemView(), true);
                root.SetLabel(_ => definition.Root);
                foreach (var item in roots)
                    root.Children.Add(item);
                source.Add(root);
            }
            else
            {
                source.AddRange(roots);
            }

            TreeView = new TreeViewWidgetViewModel(new TreeViewWidgetView(), source, UseVirtualization.Yes, false,
                o => o is TParent parent && (definition.IsBold?.Invoke(parent) ?? false));
            TreeView.SelectionChanged += OnParentSelectionChanged;
            Notify(nameof(TreeView));

            if (loadingStrategy == TreeLoadingStrategy.Eager)
            {
                foreach (var parent in parents)
                    LeavesOf(parent);
            }
        }

        private void OnParentSelectionChanged(IEnumerable<object> selectedItems)
        {
            selectedParent = selectedItems.OfType<TParent>().FirstOrDefault();
            RefreshItems();
        }

        /// <summary>The children listed when the parent is selected in the tree: its leaves.</summary>
        protected virtual IEnumerable<TChild> ChildrenShownFor(TParent parent) => LeavesOf(parent);

        private List<TChild> LeavesOf(TParent parent)
        {
            if (!leaves.TryGetValue(parent, out var children))
            {
                children = Parameters.LeavesDefinition?.Get(parent)?.ToList() ?? new List<TChild>();
                Parameters.Children.Reload?.Invoke(children, attributesToLoad);
                leaves[parent] = children;
            }

            return children;
        }

        private void RefreshItems()
        {
            var children = Parameters.Children;
            IEnumerable<TChild> shown;
            if (Parameters.IsListOnly)
            {
                shown = children.Limit;
            }
            else if (!string.IsNullOrWhiteSpace(searchTerm) && children.Filter != null)
            {
                shown = children.Filter(searchTerm, new SortDescriptionCollection(), attributesToLoad);
            }
            else
            {
                shown = selectedParent == null ? Enumerable.Empty<TChild>() : ChildrenShownFor(selectedParent);
            }

            if (children.Limit.Any())
                shown = shown.Where(c => children.Limit.Any(l => SameItem(l, c)));

            if (!string.IsNullOrWhiteSpace(searchTerm) && (Parameters.IsListOnly || children.Filter == null))
                shown = shown.Where(c => children.Search != null ? children.Search(c, searchTerm) : Describe(c).IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) >= 0);

            Items = children.Sort(shown)
                .Select(c => new SearchDialogItem<TChild>(c, Describe(c), children.IsItalic?.Invoke(c) ?? false, Selection.Any(s => SameItem(s, c)), OnItemSelectionChanged))
                .ToList();
            OkCommand.RaiseCanExecuteChanged();
        }

        private string Describe(TChild child) => Parameters.Children.Description != null ? Parameters.Children.Description(child) : child.ToString();

        private void OnItemSelectionChanged(SearchDialogItem<TChild> item)
        {
            Selection.RemoveAll(s => SameItem(s, item.Item));
            if (item.IsSelected)
                Selection.Add(item.Item);
            OkCommand.RaiseCanExecuteChanged();
        }

        /// <summary>The same object, or an item of the same key read again.</summary>
        private static bool SameItem(TChild first, TChild second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;

            var keys = DbItemMapperFactory.Instance.Get<TChild>().GetKeys().ToList();
            return keys.Count > 0 && keys.All(k => Equals(first.GetValue(k), second.GetValue(k)));
        }
    }
}
