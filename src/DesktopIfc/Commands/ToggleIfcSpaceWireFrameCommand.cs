/*
 * Two-state toggle for wireframe drawing in the IFC viewer; unlike the isolate and spaces toggles,
 * its pressed state is read from and written to the shown viewer's Wired flag rather than kept in
 * a field.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class ToggleIfcSpaceWireFrameCommand : ViewCommandBase, ITwoStateCommand
	{
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;

		public ToggleIfcSpaceWireFrameCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry, IPerspectiveModule module)
			: base(scope, module)
		{
			this.dataSourceRegistry = dataSourceRegistry;
			// Re-checks CanExecute whenever the connection or the shown views change.
			RefreshCanExecuteWhen(this.dataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		/// <inheritdoc />
		public override string Title => Language.GetLang("LANG_SPACE_WIREFRAME");

		/// <inheritdoc />
		public bool IsPressed
		{
			// Reports false when no viewer is shown, so the button appears unpressed instead of
			// reading from a missing viewer.
			get
			{
				var ifcViewerViewModel = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
				return ifcViewerViewModel != null && ifcViewerViewModel.Viewer.Wired;
			}
			set
			{
				// Sets the shown viewer's wireframe drawing; without a viewer there is nothing to set.
				var ifcViewerViewModel = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
				// Returns early when Wired already equals the value, so no change notice is raised
				// for an assignment that changes nothing.
				if (ifcViewerViewModel == null || ifcViewerViewModel.Viewer.Wired == value)
					return;

				ifcViewerViewModel.Viewer.Wired = value;
				OnPropertyChanged(nameof(IsPressed));
			}
		}

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter)
			=> dataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter)
		{
			var ifcViewerViewModel = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			if (ifcViewerViewModel == null)
				return;

			// Execution flips Wired directly instead of going through the IsPressed setter; a
			// missing viewer leaves everything unchanged.
			ifcViewerViewModel.Viewer.Wired = !ifcViewerViewModel.Viewer.Wired;
			// Wired is flipped on the viewer itself, so the change is announced here by hand.
			OnPropertyChanged(nameof(IsPressed));
		}

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
	}
}
