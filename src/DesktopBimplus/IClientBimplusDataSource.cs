/*
 * Bimplus data source seen both as a frontend connection-status source and as an external data
 * source; connecting and disconnecting report success.
 */
using System.Threading.Tasks;
using Frontend.Integration.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;

namespace Desktop.Bimplus
{
    public interface IClientBimplusDataSource : IFrontendExternalDataSource, IExternalDataSource
    {
        Task<bool> ConnectAsync(string userId, string password);
        Task<bool> DisconnectAsync();
    }
}
