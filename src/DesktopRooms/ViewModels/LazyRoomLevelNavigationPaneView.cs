using System.Windows.Controls;
using Desktop.Common.Navigation;
using Domain;
using Frontend.Controls.WPF.LazyTreeView;
using Frontend.Infrastructure.DI;
using Infrastructure.ORM;

namespace Desktop.Rooms.ViewModels
{
    /// <summary>
    /// The view of the room-level navigation pane: the lazy
    /// tree of the current project's room levels and their rooms.
    /// </summary>
    public class LazyRoomLevelNavigationPaneView : UserControl, ILazyNavigationPaneView
    {
        public LazyRoomLevelNavigationPaneView()
        {
            var config = RoomLevelTreeViewConfig.Create(Container.Instance.Get<IDbItemBuilderFactory>(), Container.Instance.Get<IProject>());
            TreeView = new LazyTreeView { DataContext = new LazyTreeViewViewModel<DbParametricItemTreeViewConfig>(config) };
            Content = TreeView;
        }

        public LazyTreeView TreeView { get; }
    }
}
