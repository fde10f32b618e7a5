using System;
using System.Threading.Tasks;
using Frontend.Integration.ConnectionStatus;
using Integration.Bimplus;
using Integration.Bimplus.ConfigSettings;
using Integration.Bimplus.Rooms;
using Integration.Concepts.ExternalDataSources;
using Microsoft.Extensions.Options;

namespace Desktop.Bimplus
{
    /// <summary>
    /// The client's Bimplus data source: connected from a successful sign-in until it disconnects.
    /// A refused sign-in leaves it disconnected. Each change of the connection empties the cached
    /// room attributes and is told to the data source registry.
    /// </summary>
    public class ClientBimplusDataSource : BimplusDataSource, IClientBimplusDataSource
    {
        private bool isConnected;

        public ClientBimplusDataSource(IBimplusApi bimplusApi, IOptions<BimplusSyncOptions> bimplusSyncOption, IExternalDataSourceValidator validator, Func<BimplusRoomHandler> roomHandler)
            : base(bimplusApi, bimplusSyncOption, validator, roomHandler)
        {
        }

        public override bool IsConnected => isConnected;

        public override event Action<IExternalDataSource> ConnectionChanged;

        public bool SupportsFeature(ExternalDataSourceFeatures feature) => false;

        public async Task<bool> ConnectAsync(string userId, string password)
        {
            try
            {
                await Api.ConnectAsync(userId, password);
            }
            catch (BimplusException)
            {
                return false;
            }

            SetConnected(true);
            return true;
        }

        public async Task<bool> DisconnectAsync()
        {
            await Api.DisconnectAsync();
            SetConnected(false);
            return true;
        }

        private void SetConnected(bool connected)
        {
            isConnected = connected;
            FlushCache();
            ConnectionChanged?.Invoke(this);
        }
    }
}
