/*
 * Declares the BIM+ authorization calls, each acting on an HttpClient the caller supplies and
 * keeping the access token in that client's default Authorization header. TokenProvider uses these
 * calls for login and refresh.
 */
using Integration.Bimplus.ConfigSettings;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus
{
    public interface IBimplusHttpAuthorizer
    {
        Task<BimplusConnectionInfo> AuthorizeAsync(HttpClient httpClient, string userId,
            string password);
        Task<BimplusConnectionInfo> ReauthorizeAsync(HttpClient httpClient,
            BimplusReconnectInfo connectionInfo);
        Task<bool> RevokeAsync(HttpClient httpClient);
        void SetAuthorizationHeader(HttpClient httpClient, BimplusConnectionInfo connectionInfo);
    }
}
