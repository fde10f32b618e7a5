/*
 * Manages the access token: set connection info directly or by login, fetch a token with optional
 * automatic reconnect, and revoke it.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus.Http
{
  public interface ITokenProvider
  {
    bool SetConnectionInfo(BimplusConnectionInfo connectionInfo);
    Task<bool> LoginAsync(HttpClient http, IBimplusHttpAuthorizer client, BimplusLogin loginInfo);
    Task<BimplusConnectionInfo> TryGetAccessTokenAsync(HttpClient http, IBimplusHttpAuthorizer client, bool autoReconnect);
    void Revoke(HttpClient httpClient);
  }
}
