/*
 * Disconnects from Bimplus through the shared connection service. It relies on the base class for
 * the configuration check, for refreshing CanExecute on connection changes and for refreshing the
 * registry after the run.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

namespace Desktop.Bimplus.Commands
{
    public class DisconnectBimplusCommand : BimplusCommandBase
    {
        private readonly IBimplusConnectionService connectionService;

        public override string Title { get; } = "Disconnect Bimplus";

        public DisconnectBimplusCommand(Mediator scope, IOptions<BimplusConfiguration> bimplusConfig, IFrontendExternalDataSourceRegistry dataSourceRegistry, IBimplusConnectionService connectionService)
            : base(scope, bimplusConfig, dataSourceRegistry)
        {
            this.connectionService = connectionService;
        }

        /// <summary>
        /// Available only when Bimplus is configured and at least one Bimplus data source in the
        /// registry reports being connected. With no Bimplus sources, Any is false and the command
        /// stays disabled.
        /// </summary>
        protected override bool CanExecuteCore(object parameter) => IsEnabled() && GetBimplusSources().Any(bps => bps.IsConnected);

        protected override async Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            await connectionService.DisconnectAsync(cancellationToken);
        }
    }
}
