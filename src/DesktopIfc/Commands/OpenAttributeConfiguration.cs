/*
 * Opens the attribute-configuration selection dialog modally and, after it closes, makes a
 * connected IFC engine data source refresh for the changed configurations.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.AttributeConfiguration;
using Frontend.Integration.ConnectionStatus;
using Frontend.WPF.Dialogs;
using Integration.Ifc;
using Language = Languages.Language;

namespace Desktop.Ifc.Commands
{
	public class OpenAttributeConfiguration : DesktopCommand
	{
		private readonly IDialogHelper dialogHelper;
		/// <summary>
		/// Lazy defers building the selection view model until the first execution and hands back
		/// that same instance on every later one.
		/// </summary>
		private readonly Lazy<AttributeConfigurationSelectionViewModel> viewModel;
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;

		public OpenAttributeConfiguration(Mediator scope, IDialogHelper dialogHelper,
			Lazy<AttributeConfigurationSelectionViewModel> viewModel, IFrontendExternalDataSourceRegistry dataSourceRegistry)
			: base(scope)
		{
			this.dialogHelper = dialogHelper;
			this.viewModel = viewModel;
			this.dataSourceRegistry = dataSourceRegistry;
		}

		public override string Title => Language.GetLang("LANG_ATTRIBUTE_CONFIGURATIONS");

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		/// <summary>
		/// Executable at all times, with or without a connection; the connection is checked only
		/// after the dialog has closed.
		/// </summary>
		protected override bool CanExecuteCore(object parameter) => true;

		protected override void ExecuteCore(object parameter)
		{
			dialogHelper.ShowModal(new AttributeConfigurationSelectionWindow(), viewModel.Value);
			if (!dataSourceRegistry.IsConnected)
				return;

			// Only an IfcEngineDataSource is refreshed; firing ConnectionChanged afterwards makes
			// its subscribers, such as commands that refresh CanExecute on it, re-evaluate.
			if (dataSourceRegistry.GetCurrentDataSource() is IfcEngineDataSource ifcEngineDataSource)
			{
				ifcEngineDataSource.RefreshWhenAttributeConfigurationsChanged();
				dataSourceRegistry.ConnectionChanged.Fire();
			}
		}
	}
}
