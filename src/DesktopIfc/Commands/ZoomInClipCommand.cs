/*
 * Runs ZoomInClip on the shown IFC viewer's navigation handler, enabled only while a data source
 * is connected and the viewer view is visible.
 */
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class ZoomInClipCommand : ViewCommandBase
	{
		private readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;

		/// <inheritdoc />
		public ZoomInClipCommand(Mediator scope, IPerspectiveModule module,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry)
			: base(scope, module)
		{
			this.externalDataSourceRegistry = externalDataSourceRegistry;
			// Registers both CanExecute triggers, a connection change and a change in the shown
			// views, matching the two inputs of CanExecuteCore.
			RefreshCanExecuteWhen(this.externalDataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		#region Overrides of CommandBase

		/// <inheritdoc />
		public override string Title => Language.GetLang("LANG_ZOOM_IN_CLIP");

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter) => externalDataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter)
		{
			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			// If the viewer was hidden between the CanExecute check and execution, GetIfShown
			// returns null and nothing happens.
			viewer?.NavigationHandler.ZoomInClip();
		}

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		#endregion
	}
}
