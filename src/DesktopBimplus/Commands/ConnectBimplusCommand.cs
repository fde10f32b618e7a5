/*
 * Connects the client to Bimplus through a login dialog, then lets the user pick a team and
 * project, which become the shared sync options. It uses the same CanExecute refresh and after-run
 * registry refresh as BimplusCommandBase, but it derives from AsyncDesktopCommand directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Desktop.Bimplus.Dialogs;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

namespace Desktop.Bimplus.Commands
{
    public class ConnectBimplusCommand : AsyncDesktopCommand
    {
        private readonly Lazy<IBimplusDialogService> dialogService;
        private readonly IBimplusConnectionService connectionService;
        private readonly IOptions<BimplusSyncOptions> bimplusSyncOptions;

        public ConnectBimplusCommand(Mediator scope, Lazy<IBimplusDialogService> dialogService, IBimplusConnectionService connectionService, IOptions<BimplusConfiguration> bimplusConfig, IOptions<BimplusSyncOptions> bimplusSyncOptions, IFrontendExternalDataSourceRegistry dataSourceRegistry)
            : base(scope)
        {
            this.dialogService = dialogService;
            this.connectionService = connectionService;
            this.bimplusSyncOptions = bimplusSyncOptions;
            BimplusConfig = bimplusConfig;
            DataSourceRegistry = dataSourceRegistry;

            RefreshCanExecuteWhen(dataSourceRegistry.ConnectionChanged);
            RegisterAfterExecuteHandler((_, ct) => DataSourceRegistry.RefreshAsync(ct));
        }

        public override string Title => "Connect to Bimplus";

        public IFrontendExternalDataSourceRegistry DataSourceRegistry { get; set; }

        protected IOptions<BimplusConfiguration> BimplusConfig { get; }
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
        protected bool IsEnabled() => BimplusConfig.Value?.ApplicationId != null;

        protected override bool CanExecuteCore(object parameter)
        {
            // Offered only when Bimplus is configured, a source exists and the registry is not yet
            // connected, so the command turns unavailable once a connection is made.
            return IsEnabled() && connectionService.HasSource() && !DataSourceRegistry.IsConnected;
        }

        protected override async Task ExecuteCoreAsync(object parameter, CancellationToken cancellationToken)
        {
            var isConnected = false;
            var clickedOk = true;

            // The login dialog comes back after every failed attempt. Example: the user enters a
            // wrong password and clicks OK, ConnectToBimplusAsync returns false, and the dialog
            // shows again. If the user then clicks Cancel, clickedOk is false and the loop ends
            // with isConnected false.
            while (clickedOk && !isConnected)
            {
                var loginResult = dialogService.Value.ShowLoginDialog();

                clickedOk = loginResult.ClickedOk;
                if (clickedOk)
                {
                    isConnected = await connectionService.ConnectToBimplusAsync(
                        loginResult.Server,
                        loginResult.Username,
                        loginResult.Password,
                        loginResult.RememberCredentials
                    );
                }
            }

            if (isConnected)
            {
                var selectionResult = dialogService.Value.ShowTeamProjectSelectionDialog();
                if (selectionResult.ClickedOk)
                {
                    // Value is the same object held by the singleton options, so these writes
                    // change the team, project and template that every later reader sees.
                    var syncOptions = bimplusSyncOptions.Value;
                    syncOptions.TeamSlug = selectionResult.TeamSlug;
                    syncOptions.ProjectId = selectionResult.ProjectId;
                    syncOptions.PropertyTemplateId = selectionResult.PropertyTemplateId;
                }
                else
                {
                    // Cancelling the selection undoes the login, so this command leaves no
                    // connection open without a chosen team and project.
                    await connectionService.DisconnectAsync(cancellationToken);
                }
            }
        }
    }
}
