/*
 * Switches the shown IFC viewer to its space-details view and then zooms to the top view; the
 * command is enabled while a data source is connected and the viewer is visible.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Desktop.Rooms.Ifc;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class ShowRoomInIfcViewerCommand : IShowRoomInIfcViewerCommand
	{
		private readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;

		/// <inheritdoc />
		public ShowRoomInIfcViewerCommand(Mediator scope, IPerspectiveModule module,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry)
			: base(scope, module)
		{
			this.externalDataSourceRegistry = externalDataSourceRegistry;
			// Re-checks CanExecute whenever the connection or the set of shown views changes.
			RefreshCanExecuteWhen(this.externalDataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		#region Overrides of CommandBase

		/// <inheritdoc />
		public override string Title => Language.GetLang("LANG_SHOW_IN_IFC_VIEWER");

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter) => externalDataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter)
		{
			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			// SetViewType receives null as its second argument; the view type is changed first and
			// the zoom follows, and both calls are skipped when no viewer is shown.
			viewer?.NavigationHandler.SetViewType(IfcViewerNavigationHandler.ViewType.SpaceDetails, null);
			viewer?.NavigationHandler.ZoomInTop();
		}

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		#endregion
	}
}
