/*
 * Connection lifecycle for Bimplus without passing an HttpClient: hands out a client and
 * authorizes, reauthorizes, checks or disconnects it.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Integration.Bimplus.Http
{
  public interface IBimplusHttpClientHandler
  {
    Task<HttpClient> GetHttpClientAsync();

    Task<BimplusConnectionInfo> AuthorizeAsync(BimplusLogin loginInfo);
    Task<BimplusConnectionInfo> ReauthorizeAsync(BimplusRememberMe connectionInfo);
    bool IsAuthorizated();
    Task DisconnectAsync();
  }
}
