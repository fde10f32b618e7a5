/*
 * Contract for creating the HttpClient used for Bimplus requests.
 */
using System.Net.Http;

namespace Integration.Bimplus.Http
{
  public interface IBimplusHttpClientFactory
  {
    HttpClient CreateClient();
  }
}
