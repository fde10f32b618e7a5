/*
 * Tracks whether the room names pane is shown in the perspective module and reports that state as
 * a visibility rule. It reads the state once when constructed and again on every pane shown or
 * hidden event, firing Visible or Hidden each time.
 */
using Desktop.Common;
using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.View;
using Frontend.WPF.Visibility;

namespace Desktop.Rooms.Names {
	public class HideIfRoomNamesPanelNotVisibleRule : IVisibilityRule {
		private readonly IPerspectiveModule module;

		public HideIfRoomNamesPanelNotVisibleRule(IPerspectiveModule module) {
			this.module = module;
			this.VisibilityRuleChanged = new WeakEvent<ObjectVisibility>();
			// Any pane being shown or hidden triggers a recheck, so the event can fire with an
			// unchanged value.
			this.module.Views.Shown += OnPaneShown;
			this.module.Views.Hidden += OnPaneHidden;
			IsVisible = this.module.Views.IsVisible<RoomNamesPaneViewModel>();
		}

		public bool IsVisible { get; private set; }
		public WeakEvent<ObjectVisibility> VisibilityRuleChanged { get; set; }

		private void OnPaneShown(IPaneContainerViewModel<IView> pane) {
			UpdateVisibility();
		}

		private void OnPaneHidden(IPaneContainerViewModel<IView> pane) {
			UpdateVisibility();
		}

		private void UpdateVisibility() {
			IsVisible = this.module.Views.IsVisible<RoomNamesPaneViewModel>();
			VisibilityRuleChanged.Fire(IsVisible ? ObjectVisibility.Visible : ObjectVisibility.Hidden);
		}
	}
}
