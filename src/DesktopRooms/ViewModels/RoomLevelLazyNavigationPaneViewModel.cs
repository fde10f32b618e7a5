/*
 * Navigation pane listing room levels as a lazily loaded tree, titled with the localized functions
 * label. TreeViewModel casts the tree's data context, so a different type set there makes that
 * cast throw.
 */
using Desktop.Common.Navigation;
using Domain;
using Frontend.Controls.WPF.LazyTreeView;
using Frontend.Infrastructure.Notification;
using Frontend.Integration;
using Languages;

namespace Desktop.Rooms.ViewModels {
	public sealed class RoomLevelLazyNavigationPaneViewModel : DbParametricLazyNavigationPane<RoomLevel, LazyRoomLevelNavigationPaneView>
	{

		public RoomLevelLazyNavigationPaneViewModel( Mediator scope) : base(scope, new LazyRoomLevelNavigationPaneView())
		{

		}

		public override string Title => Language.GetLang("LANG_FUNCTIONS");
		protected override LazyTreeViewViewModel<DbParametricItemTreeViewConfig> TreeViewModel => (LazyTreeViewViewModel<DbParametricItemTreeViewConfig>)View.TreeView.DataContext;
	}
}
