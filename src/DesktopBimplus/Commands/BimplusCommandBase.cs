/*
 * Base for Bimplus desktop commands that share the Bimplus configuration and the external data
 * source registry. The constructor asks for CanExecute to be re-evaluated whenever the registry
 * raises ConnectionChanged. After each run it refreshes the registry, so the connection state
 * shown elsewhere follows what the command did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Commands;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Integration.Bimplus.ConfigSettings;
using Microsoft.Extensions.Options;

namespace Desktop.Bimplus.Commands
{
    public abstract class BimplusCommandBase : AsyncDesktopCommand
    {
        protected BimplusCommandBase(Mediator scope, IOptions<BimplusConfiguration> bimplusConfig, IFrontendExternalDataSourceRegistry dataSourceRegistry)
            : base(scope)
        {
            BimplusConfig = bimplusConfig;
            DataSourceRegistry = dataSourceRegistry;

            RefreshCanExecuteWhen(dataSourceRegistry.ConnectionChanged);
            RegisterAfterExecuteHandler((_, ct) => DataSourceRegistry.RefreshAsync(ct));
        }

        protected IOptions<BimplusConfiguration> BimplusConfig { get; }
        protected IFrontendExternalDataSourceRegistry DataSourceRegistry { get; }
        protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;
        /// <summary>
        /// Bimplus counts as enabled only when the configuration carries an application id. A null
        /// Value also disables it.
        /// </summary>
        protected bool IsEnabled() => BimplusConfig.Value?.ApplicationId != null;
        protected IEnumerable<IClientBimplusDataSource> GetBimplusSources() => DataSourceRegistry.GetAvailableDataSources().OfType<IClientBimplusDataSource>();
    }
}
