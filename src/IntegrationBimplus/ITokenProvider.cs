/*
 * Declares how an HttpClient gets its token: from seeded reconnect info, from a cached or
 * refreshed token, or from a password login through the given authorizer.
 */
using Integration.Bimplus.ConfigSettings;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    public interface ITokenProvider
    {
        bool SetConnectionInfo(BimplusReconnectInfo connectionInfo);
        Task<bool> LoginAsync(HttpClient http, IBimplusHttpAuthorizer client, BimplusLogin loginInfo);
        Task<bool> TrySetAccessTokenAsync(HttpClient http, IBimplusHttpAuthorizer client);
    }
}
