using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Panes;
using Frontend.Controls.WPF.LazyTreeView;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;
using Infrastructure.ORM;
using PaneTitle = Desktop.Common.PaneTitles.Title;

namespace Desktop.Common.Navigation
{
    /// <summary>The view of a lazy navigation pane: it holds the lazy tree, whose DataContext is the tree's view model.</summary>
    public interface ILazyNavigationPaneView : IView
    {
        LazyTreeView TreeView { get; }
    }

    /// <summary>
    /// A navigation pane showing a lazy tree of database items: choosing an item of
    /// <typeparamref name="TItem"/> selects it in the scope; items of that type added, changed or
    /// deleted elsewhere read the tree's roots again.
    /// </summary>
    public abstract class DbParametricLazyNavigationPane<TItem, TView> : IPaneViewModel
        where TItem : DbParametricItem
        where TView : ILazyNavigationPaneView
    {
        private readonly PaneTitle paneTitle;

        protected DbParametricLazyNavigationPane(Mediator scope, TView view)
        {
            Scope = scope;
            View = view;
            view.DataContext = this;
            paneTitle = new PaneTitle { PaneName = Title };
            TreeViewModel.PropertyChanged += OnTreeViewModelPropertyChanged;
            scope.For<TItem>().Add.After += OnItemsChanged;
            scope.For<TItem>().Edit.After += OnItemsChanged;
            scope.For<TItem>().Delete.After += OnItemsChanged;
        }

        protected Mediator Scope { get; }

        public TView View { get; }

        IView IPaneViewModel.View => View;

        public abstract string Title { get; }

        PaneTitle IPaneViewModel.Title => paneTitle;

        protected abstract LazyTreeViewViewModel<DbParametricItemTreeViewConfig> TreeViewModel { get; }

        public string SerializationTag => GuidToPaneConfigurationMap.GetSerializationTagForType(GetType());

        public bool CanClosePane => true;

        public PaneDockPosition DefaultPaneDockPosition => PaneDockPosition.Right;

        public Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default) => Task.FromResult(true);

        public bool CanFocus() => true;

        public Task OnFocusedAsync(CancellationToken cancellationToken = default) =>
            Scope.Focus.SetAsync(GetType(), typeof(TItem), cancellationToken);

        private void OnTreeViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TreeViewModel.SelectedItem) && TreeViewModel.SelectedItem?.Item is TItem item)
                Scope.For<TItem>().Selection.SetFor(this, new[] { item });
        }

        private void OnItemsChanged(List<TItem> items) => TreeViewModel.Reload();
    }
}
