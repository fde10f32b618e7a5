/*
 * Connects and disconnects the Bimplus session. ConnectToBimplusAsync reports success as a bool,
 * and HasSource gates the connect command.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Bimplus
{
    public interface IBimplusConnectionService
    {
        Task<bool> ConnectToBimplusAsync(string server, string username, string password, bool rememberCredentials);
        Task DisconnectAsync(CancellationToken cancellationToken = default);
        bool HasSource();
    }
}
