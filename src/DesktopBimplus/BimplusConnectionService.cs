using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Extensions;
using Frontend.Integration.ConnectionStatus;
using RegistryValues = Frontend.Infrastructure.Registry.Registry;

namespace Desktop.Bimplus
{
    /// <summary>
    /// Connects and disconnects the Bimplus data source of the data source registry. After a
    /// successful login the Bimplus user name is kept for the galtenix user, and the password for
    /// the server when the user asked to remember it; the login dialog reads both next time.
    /// </summary>
    public class BimplusConnectionService : IBimplusConnectionService
    {
        private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
        private readonly ICredentialsHelper credentialsHelper;

        public BimplusConnectionService(IFrontendExternalDataSourceRegistry dataSourceRegistry, ICredentialsHelper credentialsHelper)
        {
            this.dataSourceRegistry = dataSourceRegistry;
            this.credentialsHelper = credentialsHelper;
        }

        public bool HasSource() => GetBimplusSources().Any();

        public async Task<bool> ConnectToBimplusAsync(string server, string username, string password, bool rememberCredentials)
        {
            var source = GetBimplusSources().FirstOrDefault();
            if (source == null || !await source.ConnectAsync(username, password))
            {
                return false;
            }

            RegistryValues.WriteString(BimplusKeys.BimplusUsername(RegistryValues.ReadString(RegistryValues.Key.Username)), username);
            if (rememberCredentials)
            {
                credentialsHelper.SaveCredentials(username, password.ConvertToSecureString(), server);
            }
            else
            {
                credentialsHelper.RemoveCredentials(server, username);
            }

            return true;
        }

        public async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            foreach (var source in GetBimplusSources().Where(source => source.IsConnected).ToList())
            {
                cancellationToken.ThrowIfCancellationRequested();
                await source.DisconnectAsync();
            }
        }

        private IEnumerable<IClientBimplusDataSource> GetBimplusSources() => dataSourceRegistry.GetAvailableDataSources().OfType<IClientBimplusDataSource>();
    }
}
