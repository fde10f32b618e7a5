/*
 * Saves an image of the IFC viewer's current view to a file the user picks: a save dialog is shown
 * and, once the user confirms, the shown viewer writes the image to that path.
 */
using System.Collections.Generic;
using System.IO;
using Desktop.Common.Commands;
using Desktop.Common.Dialogs;
using Desktop.Common.MainViews;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class CreateImageFromViewerCommand : ViewCommandBase
	{
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
		private readonly ISaveFileDialogService saveFileDialogService;

		public CreateImageFromViewerCommand(Mediator scope, IFrontendExternalDataSourceRegistry dataSourceRegistry, ISaveFileDialogService saveFileDialogService, IPerspectiveModule module)
			: base(scope, module)
		{
			this.dataSourceRegistry = dataSourceRegistry;
			this.saveFileDialogService = saveFileDialogService;
			// Re-evaluates CanExecute when the connection changes and when the shown views change,
			// because both inputs of CanExecuteCore can change without this command being touched.
			RefreshCanExecuteWhen(this.dataSourceRegistry.ConnectionChanged);
			RefreshCanExecuteWhenViewsChange();
		}

		#region Overrides of CommandBase

		/// <inheritdoc />
		public override string Title => Language.GetLang("LANG_SAVE_AS_IMAGE");

		/// <inheritdoc />
		protected override bool CanExecuteCore(object parameter) => dataSourceRegistry.IsConnected && CurrentModule.Views.IsVisible<IfcViewerViewModel>();

		/// <inheritdoc />
		protected override void ExecuteCore(object parameter)
		{
			// The dialog opens in the temp folder, lists the JPEG and PNG filter first, and
			// appends .jpeg when the user types a name without an extension.
			var saveFileDialogArgs = new SaveFileDialogArgs()
			{
				Title = Language.GetLang("LANG_SAVE_IMAGE_TO_FILE"),
				Filter = "Image files (*.jpeg;*.png)|*.jpeg;*.png|All files (*.*)|*.*",
				InitialDirectory = Path.GetTempPath(),
				AddExtension = true,
				DefaultExt = "jpeg",
				FilterIndex = 1,
				OverwritePrompt = true
			};
			var res = saveFileDialogService.ShowSaveFileDialog(saveFileDialogArgs);
			// Result is compared with true, so a cancelled dialog and a null result both end the
			// command without writing a file.
			if (res.Result != true)
				return;

			var viewer = CurrentModule.Views.GetIfShown<IfcViewerViewModel>();
			viewer?.Viewer.CreateImageOfCurrentView(res.FileName);
		}

		/// <inheritdoc />
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		#endregion
	}
}
