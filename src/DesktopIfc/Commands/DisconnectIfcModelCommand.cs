using System.Collections.Generic;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Integration.Ifc;
using Languages;

namespace Desktop.Ifc.Commands
{
	/// <summary>
	/// Disconnects the connected IFC model; the registry reports the change and the IFC viewer closes
	/// the model.
	/// </summary>
	public class DisconnectIfcModelCommand : DesktopCommand
	{
		private readonly IfcEngineDataSource dataSource;

		public DisconnectIfcModelCommand(Mediator scope, IfcEngineDataSource dataSource, IFrontendExternalDataSourceRegistry dataSourceRegistry)
			: base(scope)
		{
			this.dataSource = dataSource;
			RefreshCanExecuteWhen(dataSourceRegistry.ConnectionChanged);
		}

		public override string Title => Language.GetLang("LANG_DISCONNECT_FROM_IFC");

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		protected override bool CanExecuteCore(object parameter) => dataSource.IsConnected;

		protected override void ExecuteCore(object parameter) => dataSource.Disconnect();
	}
}
