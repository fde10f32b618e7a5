/*
 * Zooms the shown IFC viewer out one step through its navigation handler, enabled only while a
 * data source is connected and the viewer is visible.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class ZoomOutCommand : ViewCommandBase
	{
		private readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;

		/// <inheritdoc />
		public ZoomOutCommand(Mediator scope, IPerspectiveModule module,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry)
			: base(scope, module)
		{
			this.externalDataSourceRegistry = externalDataSourceRegistry;
			// CanExecute is re-evaluated on connection changes and on shown-view changes.
			RefreshCanExecuteWhen(this.externalDataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		#region Overrides of CommandBase

		/// <inheritdoc />
		public override string Title => Language.GetLang("LANG_ZOOM_OUT");

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter) => externalDataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter) => CurrentModule.Views.GetIfShown<IfcViewerViewModel>()?.NavigationHandler.ZoomOut();

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		#endregion
	}
}
