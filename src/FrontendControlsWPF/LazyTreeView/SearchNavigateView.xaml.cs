/*
 * Moves keyboard focus between the search box and the tree view around it as this control appears
 * and disappears. When the control becomes visible, or the search box loads while visible, the
 * search box gets focus. When it becomes hidden, the code walks the selected item's ancestors down
 * through the tree's item containers and focuses the matching tree item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Frontend.WPF.VisualTree;

namespace Frontend.Controls.WPF.LazyTreeView
{
	/// <summary>
	/// Interaction logic for SearchNavigateView.xaml
	/// </summary>
	public partial class SearchNavigateView : UserControl
	{
		public SearchNavigateView()
		{
			InitializeComponent();
			Loaded += OnLoaded;
			IsVisibleChanged += OnIsVisibleChanged;
		}

		private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			bool isVisible = (bool)e.NewValue;

			// The focus change is queued on the dispatcher so it runs after the visibility change
			// has been handled. The new visibility value is read before queuing so the callback
			// does not read it later.
			_ = Dispatcher.InvokeAsync(() =>
			{
				if (isVisible)
				{
					SetFocused();
				}
				else
				{
					SetKeyboardFocusToSelectedItem();
				}
			});
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			searchTextBox.Loaded += SearchTextBoxOnLoaded;
		}

		private void SearchTextBoxOnLoaded(object sender, RoutedEventArgs e)
		{
			// The search box is made focusable before the deferred focus attempt, which is skipped
			// if the box is not visible by then.
			searchTextBox.Focusable = true;

			_ = Dispatcher.InvokeAsync(() =>
			{
				if (searchTextBox.IsVisible)
				{
					SetFocused();
				}
			});
		}

		private void SetKeyboardFocusToSelectedItem()
		{
			var lazyTreeView = this.TryFindParent<LazyTreeView>()!;
			var treeView = lazyTreeView.TreeView;
			if (treeView.SelectedItem is not ILazyTreeViewItem selectedItem)
			{
				return;
			}

			var parents = selectedItem.RecursiveFindParentsItems();
			var currentContainerGenerator = treeView.ItemContainerGenerator;
			TreeViewItem? treeViewItem = null;
			// Each pass pops one item and looks it up in the current level's generator, after a
			// layout pass has realized the containers. If a container is not realized, the lookup
			// yields null and the loop ends with nothing focused, as it also does when the stack
			// is empty.
			while (parents.Count > 0 && currentContainerGenerator is not null)
			{
				var parent = parents.Pop();
				treeView.UpdateLayout();
				treeViewItem = (TreeViewItem?)currentContainerGenerator.ContainerFromItem(parent);
				currentContainerGenerator = treeViewItem?.ItemContainerGenerator;
			}

			if (treeViewItem is not null)
			{
				_ = Keyboard.Focus(treeViewItem);
			}
		}

		private void SetFocused()
		{
			_ = searchTextBox.Focus();
			_ = Keyboard.Focus(searchTextBox);
		}
	}
}
