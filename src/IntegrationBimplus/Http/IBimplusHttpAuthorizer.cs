/*
 * Authorization against Bimplus on a caller-supplied HttpClient: login with credentials or a
 * remember-me value, revocation, setting the authorization header and checking authorization
 * state.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus.Http
{
  public interface IBimplusHttpAuthorizer
  {
    Task<BimplusConnectionInfo> AuthorizeAsync(HttpClient httpClient, string userId, string password);
    Task<BimplusConnectionInfo> ReauthorizeAsync(HttpClient httpClient, BimplusRememberMe connectionInfo);
    Task<bool> RevokeAsync(HttpClient httpClient);

    void SetAuthorizationHeader(HttpClient httpClient, BimplusConnectionInfo connectionInfo);

    bool IsAuthorizated(HttpClient httpClient);
  }
}
